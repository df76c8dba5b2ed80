/*
 * Plays a promote skill on one cell. Start charges mana, detaches the old element view, creates
 * the promoted unit's view at zero scale and adds it to the board at once, and launches a green
 * projectile from above the hero. Update runs three phases over visTime: the projectile arcs to
 * the cell until 60%, is then destroyed while the old element shrinks until 80%, and finally the
 * new element grows. At full time the status text resets and the action completes; Dispose
 * releases the old view and any remaining projectile.
 */
namespace GameVis.M3W.Actions.Skills
{
    using Common;
    using Common.Actions;
    using ClientFramework;
    using ClientFramework.App;
    using Games.Common.Data.Actions;
    using Games.M3W.Data.Actions;
    using System;
    using UnityEngine;


    public class PromoteOneUnitSkillActionView : ActionView
    {
        protected float _time;
        protected float _maxTime;

        private GameObject _projectile;
        private Vector3 _from;
        private Vector3 _to;
        /// <summary>
        /// Detached from the board in Start and disposed in Dispose.
        /// </summary>
        private ElementView _oldElementView;
        /// <summary>
        /// Already registered on the board; this field is kept only for scaling.
        /// </summary>
        private ElementView _newElementView;

        public PromoteOneUnitSkillActionView(GameActionData actionData, M3GameVisualization gameVisualization)
            : base(actionData, gameVisualization)
        {
        }

        public override void Start()
        {
            base.Start();

            var actionData = (PromoteOneUnitSkillApplyActionData)this.actionData;

            _maxTime = actionData.visTime;
            var prefab = PrefabCache.Instance.GetPrefab("M3W/Projectiles/GreenProjectile");
            var player = (PlayerView)gameVisualization.playerViewCollection.GetPlayer(actionData.playerId);
            var skillType = ((GameVisualization)this.gameVisualization).staticGameData.skillTypes[actionData.skillId];
            // Mana is reduced before UpdatePlayerMana is called.
            player.hero.mana -= skillType.manaCost;
            _from = player.hero.transform.position + new Vector3(0, 2, 0);

            var cellView = gameVisualization.boardView.GetCell(actionData.cellPoint);
            _to = cellView.transform.position;
            _oldElementView = gameVisualization.boardView.GetElementOnCell(actionData.cellPoint);

            gameVisualization.boardView.elements.Remove(_oldElementView);

            // Created now at zero scale, so the board holds the new unit for the whole animation
            // but the unit stays hidden until the last phase.
            _newElementView = gameVisualization.boardView.CreateElementView(actionData.newUnit, actionData.cellPoint);
            _newElementView.transform.localScale = Vector3.zero;
            gameVisualization.boardView.elements.Add(_newElementView);

            _projectile = (GameObject)UnityEngine.Object.Instantiate(prefab, _from, Quaternion.identity);

            gameVisualization.battleScreen.stateText.text = skillType.name;
            var pc = (PlayerControls.AppPlayerController)gameVisualization.appPlayerController;
            pc.UpdatePlayerMana();
        }

        protected override void Update()
        {
            // Precondition: the task is Running.
            if (state != Framework.Common.Tasks.TaskState.Running)
                throw new InvalidOperationException();

            _time += Time.deltaTime;
            if (_time > _maxTime)
                _time = _maxTime;

            // Progress from 0 to 1. Dividing by 0.6 turns t 0.3 into flight progress 0.5, the
            // arc's two-unit peak.
            float t = _time / _maxTime;
            if (t < 0.6f)
            {
                t /= 0.6f;
                var pos = Vector3.Lerp(_from, _to, TweenUtils.Linear(t));
                if (t < 0.5f)
                    pos.y += Mathf.Lerp(0, 2, t * 2);
                else
                    pos.y += Mathf.Lerp(0, 2, (1 - t) * 2);

                _projectile.transform.position = pos;
            }
            else if (t < 0.8f)
            {
                // The projectile is destroyed on the first frame past 0.6 and nulled so that this
                // happens only once.
                if (_projectile != null)
                {
                    UnityEngine.Object.Destroy(_projectile);
                    _projectile = null;
                }

                //Растворение прежних элементов
                t = (t - 0.6f) / 0.2f;
                // Here t has been remapped from 0.6..0.8 onto 0..1, so overall progress 0.7 gives
                // 0.5.
                _oldElementView.transform.localScale = Vector3.one * (1 - TweenUtils.EaseInBack(t));
            }
            else
            {
                //Проявление новых элементов
                t = (t - 0.8f) / 0.2f;
                // Overall progress 0.8..1 maps onto 0..1; on the clamped final frame t is 1.
                _newElementView.transform.localScale = Vector3.one * TweenUtils.EaseInBack(t);
            }

            // Because _time is clamped, completion happens on the same frame that applies the
            // final scale.
            if (_time >= _maxTime)
            {
                gameVisualization.battleScreen.stateText.text = "Waiting";
                Complete();
            }
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;

            if (_oldElementView != null)
            {
                _oldElementView.Dispose();
                _oldElementView = null;
            }

            // The new view remains in the board's element list, so it is only forgotten here.
            _newElementView = null;

            if (_projectile != null)
            {
                UnityEngine.Object.Destroy(_projectile);
                _projectile = null;
            }
            base.Dispose();
        }
    }
}
