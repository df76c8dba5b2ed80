/*
 * Plays an area-damage skill on the board. Start charges the caster's mana and launches one
 * projectile per affected cell from above the hero. It also pulls each targeted element out of the
 * board's element list but keeps its view for the animation. Update moves the projectiles in arcs
 * during the first 80% of visTime, then destroys them and shrinks the old elements over the last
 * 20%. When time runs out, replacement elements from the cell results are created and registered,
 * the status text resets and the action completes.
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


    public class DamageAreaSkillActionView : ActionView
    {
        /// <summary>
        /// Elapsed animation time in seconds, clamped to _maxTime so that progress never goes past
        /// 1.
        /// </summary>
        protected float _time;
        protected float _maxTime;

        /// <summary>
        /// Index-aligned with _to and _oldElementViews: entry i is the projectile flying to cell i,
        /// and it is set to null once destroyed.
        /// </summary>
        private List<GameObject> _projectiles = new List<GameObject>();
        private Vector3 _from;
        private List<Vector3> _to = new List<Vector3>();
        /// <summary>
        /// Equals the number of cell results, and so the length of each parallel list.
        /// </summary>
        private int _elementsCount;
        private List<ElementView> _oldElementViews = new List<ElementView>();

        public DamageAreaSkillActionView(GameActionData actionData, M3GameVisualization gameVisualization)
            : base(actionData, gameVisualization)
        {
        }

        public override void Start()
        {
            base.Start();

            // The cast fails unless the action data is the area-damage apply type.
            var actionData = (DamageAreaSkillApplyActionData)this.actionData;

            _maxTime = actionData.visTime;
            var prefab = PrefabCache.Instance.GetPrefab("M3W/Projectiles/RedProjectile");
            var player = (PlayerView)gameVisualization.playerViewCollection.GetPlayer(actionData.playerId);
            var skillType = ((GameVisualization)this.gameVisualization).staticGameData.skillTypes[actionData.skillId];
            // Mana is subtracted before UpdatePlayerMana is called at the end of Start.
            player.hero.mana -= skillType.manaCost;
            // Every projectile starts two units above the hero.
            _from = player.hero.transform.position + new Vector3(0, 2, 0);
            _elementsCount = 0;
            //Создание зарядов и уничтожения исходных прежних элементов
            foreach (var cellResult in actionData.cellResults)
            {
                var cellPoint = cellResult.cellPoint;
                var cellView = gameVisualization.boardView.GetCell(cellPoint);
                _to.Add(cellView.transform.position);
                var oldElementView = gameVisualization.boardView.GetElementOnCell(cellPoint);
                _oldElementViews.Add(oldElementView);
                // The element leaves the board's list now, but its view stays alive so Update can
                // shrink it, and Dispose releases it.
                gameVisualization.boardView.elements.Remove(oldElementView);
                var projectile = (GameObject)UnityEngine.Object.Instantiate(prefab, _from, Quaternion.identity);
                _projectiles.Add(projectile);
                _elementsCount++;
            }
            gameVisualization.battleScreen.stateText.text = skillType.name;
            var pc = (PlayerControls.AppPlayerController)gameVisualization.appPlayerController;
            pc.UpdatePlayerMana();
        }

        protected override void Update()
        {
            // Update is valid only while the task is Running, that is, between Start and Complete.
            if (state != Framework.Common.Tasks.TaskState.Running)
                throw new InvalidOperationException();

            _time += Time.deltaTime;
            if (_time > _maxTime)
                _time = _maxTime;

            // Normalized progress from 0 to 1. With visTime 1 s and _time 0.4, t is 0.4, which is
            // rescaled to 0.5 for the flight, the arc's peak.
            float t = _time / _maxTime;
            if (t < 0.8f)
            {
                t /= 0.8f;
                for (int i = 0; i < _elementsCount; i++)
                {
                    var pos = Vector3.Lerp(_from, _to[i], TweenUtils.Linear(t));
                    // The vertical offset rises from 0 to 2 over the first half of the flight and
                    // falls back to 0 over the second, so t 0.25 and t 0.75 both add 1.
                    if (t < 0.5f)
                        pos.y += Mathf.Lerp(0, 2, t * 2);
                    else
                        pos.y += Mathf.Lerp(0, 2, (1 - t) * 2);
                    _projectiles[i].transform.position = pos;
                }
            }
            else
            {
                //уничтожение прежних элементов
                float t2 = (t - 0.8f) / 0.2f;
                // Here t2 maps overall progress 0.8..1 onto 0..1, so t 0.9 gives 0.5. Projectiles
                // are destroyed on the first frame of this phase and nulled so that later frames
                // skip them.
                for (int i = 0; i < _elementsCount; i++)
                {
                    if (_projectiles[i] != null)
                    {
                        UnityEngine.Object.Destroy(_projectiles[i]);
                        _projectiles[i] = null;
                    }
                    // The scale is 1 minus EaseInBack(t2), applied to every old element at once.
                    _oldElementViews[i].transform.localScale = Vector3.one * (1 - TweenUtils.EaseInBack(t2));
                }
            }

            // Because _time is clamped above, this fires on the frame that reaches _maxTime, after
            // that frame's shrink has been applied.
            if (_time >= _maxTime)
            {
                var actionData = (DamageAreaSkillApplyActionData)this.actionData;
                //добавление новых элементов
                foreach (var cellResult in actionData.cellResults)
                {
                    // A cell whose result has no new element is left without an element view.
                    if (cellResult.newElement != null)
                    {
                        var newElementView = gameVisualization.boardView.CreateElementView(cellResult.newElement, cellResult.cellPoint);
                        gameVisualization.boardView.elements.Add(newElementView);
                    }
                }
                gameVisualization.battleScreen.stateText.text = "Waiting";
                Complete();
            }
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;

            // The old views were removed from the board list in Start, so they are released here.
            foreach (var v in _oldElementViews)
            {
                v.Dispose();
            }
            _oldElementViews.Clear();
            // Projectiles are still alive only if disposal happens before progress reaches 0.8.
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
