/*
 * Plays a repair skill on one player's towers. Start charges the caster's mana. For every tower
 * with a non-null effect entry, it launches a green projectile from above the caster toward a
 * point above the tower, and attaches the effect view to the tower at zero scale. Null entries get
 * placeholder slots so that every list stays index-aligned with the towers. Update arcs each
 * projectile during the first 80% of visTime, then destroys it and grows the effect linearly to
 * full size, and the action completes at the end.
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
    using System.Collections.Generic;
    using UnityEngine;
    using Effects;
    using Games.M3W.Data.Effects;
    using Games.M3W.Data.Static;


    public class RepairAllTowersSkillActionView : ActionView
    {
        protected float _time;
        protected float _maxTime;

        private List<GameObject> _projectiles = new List<GameObject>();
        /// <summary>
        /// Per-tower start points; all four lists share the tower index i.
        /// </summary>
        private List<Vector3> _from = new List<Vector3>();
        private List<Vector3> _to = new List<Vector3>();
        /// <summary>
        /// A null entry marks a tower without an effect, and Update skips that slot.
        /// </summary>
        private List<EffectViewBase> _effectViews = new List<EffectViewBase>();

        public RepairAllTowersSkillActionView(GameActionData actionData, M3GameVisualization gameVisualization)
            : base(actionData, gameVisualization)
        {
        }

        public override void Start()
        {
            base.Start();

            var actionData = (RepairAllTowersSkillApplyActionData)this.actionData;

            _maxTime = actionData.visTime;
            var prefab = PrefabCache.Instance.GetPrefab("M3W/Projectiles/GreenProjectile");
            var player = (PlayerView)gameVisualization.playerViewCollection.GetPlayer(actionData.playerId);
            var skillType = ((GameVisualization)this.gameVisualization).staticGameData.skillTypes[actionData.skillId];
            // Mana is reduced before UpdatePlayerMana is called at the end of Start.
            player.hero.mana -= skillType.manaCost;

            // The towers come from the player named by towerPlayer, which is read separately from
            // the caster's playerId.
            var towerPlayer = (PlayerView)gameVisualization.playerViewCollection.GetPlayer(actionData.towerPlayer);
            for (int i = 0; i < towerPlayer.towers.Count; i++)
            {
                var towerView = towerPlayer.towers[i];
                // effects is indexed by tower position, so it must have at least towers.Count
                // entries.
                var effectData = actionData.effects[i];
                if (effectData == null)
                {
                    // Placeholders keep the indices of later towers aligned across all four lists.
                    _from.Add(Vector3.zero);
                    _to.Add(Vector3.zero);
                    _projectiles.Add(null);
                    _effectViews.Add(null);
                    continue;
                }
                var from = player.hero.transform.position + new Vector3(0, 2, 0);
                var to = towerView.transform.position + new Vector3(0, 2, 0);
                var projectile = (GameObject)UnityEngine.Object.Instantiate(prefab, from, Quaternion.identity);
                var et = ((GameVisualization)this.gameVisualization).staticGameData.effectTypes[effectData.type];
                // The effect is attached to the tower now and hidden at zero scale until the last
                // 20% of the animation.
                var effectView = towerView.AddEffect(et, effectData);
                effectView.transform.localScale = Vector3.zero;
                _from.Add(from);
                _to.Add(to);
                _projectiles.Add(projectile);
                _effectViews.Add(effectView);
            }
            gameVisualization.battleScreen.stateText.text = skillType.name;
            var pc = (PlayerControls.AppPlayerController)gameVisualization.appPlayerController;
            pc.UpdatePlayerMana();
        }

        protected override void Update()
        {
            if (state != Framework.Common.Tasks.TaskState.Running)
                throw new InvalidOperationException();

            _time += Time.deltaTime;
            if (_time > _maxTime)
                _time = _maxTime;

            // Progress from 0 to 1. For the flight, t2 is t divided by 0.8, so t 0.4 gives t2 0.5,
            // the arc's two-unit peak.
            float t = _time / _maxTime;

            for (int i = 0; i < _effectViews.Count; i++)
            {
                // A placeholder slot has no projectile or effect to animate.
                if (_effectViews[i] == null)
                    continue;
                if (t < 0.8f)
                {
                    var t2 = t / 0.8f;
                    var pos = Vector3.Lerp(_from[i], _to[i], TweenUtils.Linear(t2));
                    if (t2 < 0.5f)
                        pos.y += Mathf.Lerp(0, 2, t2 * 2);
                    else
                        pos.y += Mathf.Lerp(0, 2, (1 - t2) * 2);
                    _projectiles[i].transform.position = pos;
                }
                else
                {
                    //проявление эффектов on tower views
                    if (_projectiles[i] != null)
                    {
                        UnityEngine.Object.Destroy(_projectiles[i]);
                        _projectiles[i] = null;
                    }
                    // Maps overall progress 0.8..1 onto 0..1. The scale grows linearly, for
                    // example to 0.5 at t 0.9 and to 1 at the clamped end.
                    var t2 = (t - 0.8f) / 0.2f;
                    _effectViews[i].transform.localScale = Vector3.one * t2;
                }
            }

            // Because _time is clamped, this fires on the frame that sets every effect to full
            // scale.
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
            // The effect views stay attached to their towers; only this list is cleared.
            _effectViews.Clear();
            foreach (var projectile in _projectiles)
            {
                if (projectile != null)
                    UnityEngine.Object.Destroy(projectile);
            }
            _projectiles.Clear();
            base.Dispose();
        }
    }
}
