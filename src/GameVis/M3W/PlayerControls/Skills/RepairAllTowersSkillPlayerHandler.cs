/*
 * Applies a skill that needs no target. As soon as the handler starts, it sends an
 * ApplySkillGameCommand holding only the skill id, and it handles no input of its own.
 */
using ClientFramework;
using ClientFramework.App;
using Framework.Common.Tasks;
using Framework.GameCore.Data;
using GameVis.Common.Marks;
using Games.M3W.Data.Commands;
using Games.M3W.Data.Skills.ApplyData;
using Games.M3W.Data.Static;
using UnityEngine;

namespace GameVis.M3W.PlayerControls.Skills
{
    public class RepairAllTowersSkillPlayerHandler : SkillPlayerHandlerBase
    {
        public RepairAllTowersSkillPlayerHandler(SkillType skillType, GameVisualization gameVisualization) : base(skillType, gameVisualization) { }

        public override void Start()
        {
            // base.Start runs first, so the status text shows the skill name and the empty Update
            // is registered before the command goes out.
            base.Start();

            var command = new ApplySkillGameCommand
            {
                playerId = _gameVisualization.appPlayerController.player.id,
                data = new SimpleSkillApplyData
                {
                    id = skillType.id,
                }
            };

            _gameVisualization.SendPlayerTurn(command);
        }
    }
}
