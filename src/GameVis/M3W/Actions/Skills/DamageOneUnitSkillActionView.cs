/*
 * Plays a single-target damage skill. Start charges the caster's mana, spawns one projectile above
 * the hero aimed at the target cell, and detaches the element on that cell from the board's
 * element list while keeping its view. Update moves the projectile along an arc during the first
 * 80% of visTime, then destroys it and shrinks the detached element over the remaining 20%. At the
 * end it creates the replacement element if the result carries one, resets the status text and
 * completes.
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


    public class DamageOneUnitSkillActionView : ActionView
    {
        protected float _time;
        protected float _maxTime;

        private GameObject _projectile;
        private Vector3 _from;
        private Vector3 _to;
        /// <summary>
        /// View of the targeted element. After Start it is no longer in the board's list, and this
        /// action holds it until Dispose.
        /// </summary>
        private ElementView _elementView;

        public DamageOneUnitSkillActionView(GameActionData actionData, M3GameVisualization gameVisualization)
            : base(actionData, gameVisualization)
        {
        }

        public override void Start()
        {
            base.Start();

            var actionData = (DamageOneUnitSkillApplyActionData)this.actionData;

            _maxTime = actionData.visTime;
            var prefab = PrefabCache.Instance.GetPrefab("M3W/Projectiles/RedProjectile");
            var player = (PlayerView)gameVisualization.playerViewCollection.GetPlayer(actionData.playerId);
            var skillType = ((GameVisualization)this.gameVisualization).staticGameData.skillTypes[actionData.skillId];
            // Mana drops before UpdatePlayerMana is called at the end of Start.
            player.hero.mana -= skillType.manaCost;
            _from = player.hero.transform.position + new Vector3(0, 2, 0);

            var cellView = gameVisualization.boardView.GetCell(actionData.result.cellPoint);
            _to = cellView.transform.position;
            _elementView = gameVisualization.boardView.GetElementOnCell(actionData.result.cellPoint);

            // Detached now so the board no longer tracks the element while it shrinks.
            gameVisualization.boardView.elements.Remove(_elementView);

            _projectile = (GameObject)UnityEngine.Object.Instantiate(prefab, _from, Quaternion.identity);

            gameVisualization.battleScreen.stateText.text = skillType.name;
            var pc = (PlayerControls.AppPlayerController)gameVisualization.appPlayerController;
            pc.UpdatePlayerMana();
        }

        protected override void Update()
        {
            // Throws unless the task is Running.
            if (state != Framework.Common.Tasks.TaskState.Running)
                throw new InvalidOperationException();

            var actionData = (DamageOneUnitSkillApplyActionData)this.actionData;

            _time += Time.deltaTime;
            if (_time > _maxTime)
                _time = _maxTime;

            // Progress from 0 to 1. Below 0.8 it is rescaled to flight progress, so t 0.4 becomes
            // 0.5, the top of the arc, two units above the straight path.
            float t = _time / _maxTime;
            if (t < 0.8f)
            {
                t /= 0.8f;
                var pos = Vector3.Lerp(_from, _to, TweenUtils.Linear(t));
                if (t < 0.5f)
                    pos.y += Mathf.Lerp(0, 2, t * 2);
                else
                    pos.y += Mathf.Lerp(0, 2, (1 - t) * 2);

                _projectile.transform.position = pos;
            }
            else
            {
                // The null check makes the destroy happen once, on the first frame at or past 0.8.
                if (_projectile != null)
                {
                    UnityEngine.Object.Destroy(_projectile);
                    _projectile = null;
                }

                //Растворение прежних элементов
                t = (t - 0.8f) / 0.2f;
                // At this point t has been remapped from 0.8..1 to 0..1, so at overall progress
                // 0.9 the scale is 1 minus EaseInBack(0.5).
                _elementView.transform.localScale = Vector3.one * (1 - TweenUtils.EaseInBack(t));
            }

            // Because _time was clamped, this triggers on the frame that reaches _maxTime.
            if (_time >= _maxTime)
            {
                //добавление нового элемента
                if (actionData.result.newElement != null)
                {
                    // The new element is placed at the result's cell; a null newElement leaves the
                    // cell without a view.
                    var newElementView = gameVisualization.boardView.CreateElementView(actionData.result.newElement, actionData.result.cellPoint);
                    gameVisualization.boardView.elements.Add(newElementView);
                }

                gameVisualization.battleScreen.stateText.text = "Waiting";
                Complete();
            }
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;

            // The null checks cover fields that Start never set.
            if (_elementView != null)
            {
                _elementView.Dispose();
                _elementView = null;
            }
            // The projectile is still alive only if disposal happens before progress 0.8.
            if (_projectile != null)
            {
                UnityEngine.Object.Destroy(_projectile);
                _projectile = null;
            }
            base.Dispose();
        }
    }
}
