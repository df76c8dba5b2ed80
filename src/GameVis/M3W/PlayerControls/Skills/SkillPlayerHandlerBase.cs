/*
 * Common base for the skill targeting handlers. Start registers the virtual Update with the client
 * application's Update actions and shows the skill name in the battle screen status text. Dispose
 * restores "Waiting", unregisters Update and drops its references.
 */
using ClientFramework;
using ClientFramework.App;
using Framework.Common.Tasks;
using Games.M3W.Data.Commands;
using Games.M3W.Data.Skills;
using Games.M3W.Data.Static;

namespace GameVis.M3W.PlayerControls.Skills
{
    public abstract class SkillPlayerHandlerBase : TaskBase
    {
        protected GameVisualization _gameVisualization;
        
        public SkillType skillType { get; private set; }

        public SkillPlayerHandlerBase(SkillType skillType, GameVisualization gameVisualization)
        {
            this.skillType = skillType;
            _gameVisualization = gameVisualization;
        }

        public override void Start()
        {
            base.Start();
            // The delegate binds to the virtual Update, so the subclass override is what runs.
            ClientApplication.instance.AddAction(Update, ActionType.Update);
            _gameVisualization.battleScreen.stateText.text = skillType.name;
        }

        protected virtual void Update()
        {
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;

            _gameVisualization.battleScreen.stateText.text = "Waiting";
            ClientApplication.instance.RemoveAction(Update, ActionType.Update);
            // Nothing may use skillType or _gameVisualization after this, which is why subclasses
            // call base.Dispose last.
            skillType = null;
            _gameVisualization = null;
            
            base.Dispose();
        }
    }
}
