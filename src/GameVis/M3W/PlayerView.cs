/*
 * Builds and owns the scene objects for one player. Init attaches a PlayerHud to the battle screen
 * child named "Player" plus the player id, instantiates one tower per tower entry and the hero,
 * and fills in the hero's mana and skills from the player data. SetScore and OnRoundFinished keep
 * the HUD score and hero mana current, and Dispose frees the HUD, hero and towers.
 */
using System.Collections.Generic;
using ClientFramework.App;
using GameVis.Common;
using GameVis.M3W.UI;
using Games.Common;
using Games.Common.Data;
using Games.M3W.Data;
using Games.M3W.Data.Static;
using UnityEngine;

namespace GameVis.M3W
{
	public class PlayerView : M3PlayerView
    {
        public HeroView hero;
        public PlayerHud hud;
        public List<TowerView> towers = new List<TowerView>();

        public override void Init(M3PlayerData playerData, M3GameVisualization gameVisualization)
        {
            base.Init(playerData, gameVisualization);

            var playerDataExt = (PlayerData)playerData;
            var staticGameData = ((GameVisualization) gameVisualization).staticGameData;
            var playerHud = gameVisualization.battleScreen.rectTransform.Find("Player" + playerDataExt.id).gameObject;
            hud = playerHud.AddComponent<PlayerHud>();
            hud.Init(playerDataExt);

            // Positions use 2 units per cell and subtract half the board extent, ((columnCount -
            // 1) * 2, 0, -(rowCount - 1) * 2) * 0.5, so the board's centre sits at the origin.
            float cellSize = 2f;
            int columnCount = gameVisualization.boardView.columnCount;
            int rowCount = gameVisualization.boardView.rowCount;
            //инициализация башен
            GameObject towerObjectSource = PrefabCache.Instance.GetPrefab(playerData.id == M3Utils.leftPlayerId ? "M3W/WhiteTower" : "M3W/BlackTower");
            int towerCount = playerDataExt.towers.Count;
            // Towers go in column -1 for the left player and column columnCount for the right, one
            // cell further down z per tower. With 8 columns and 8 rows the offset is (7, 0, -7):
            // left tower 0 is at (-9, 0, 7), tower 1 at (-9, 0, 5), and right towers at x 9.
            int xFactor = playerData.id == M3Utils.leftPlayerId ? -1 : columnCount;
            for (int i = 0; i < towerCount; i++)
            {
                Vector3 towerPos = new Vector3((xFactor * cellSize), 0f, -(float) i * cellSize) - new Vector3(((float) columnCount - 1) * cellSize, 0, -((float) rowCount - 1) * cellSize) * 0.5f;
                GameObject towerObject = (GameObject) Object.Instantiate(towerObjectSource, towerPos, Quaternion.identity);
                TowerView towerView = towerObject.AddComponent<TowerView>();
                towerView.Init(playerDataExt.towers[i], i, playerData.id, (GameVisualization) gameVisualization);
                towers.Add(towerView);
            }

            //инициализация героя
            var heroObjectSource = Resources.Load<GameObject>("M3W/Heroes/" + playerDataExt.hero.type);
            Vector3 heroPos;
            // The hero stands at column -3 on the left or columnCount + 2 on the right, level with
            // tower 0. With 8 columns and rows that is x -13 or 13, z 7.
            if (playerData.id == M3Utils.leftPlayerId)
                heroPos = new Vector3(-3f * cellSize, 0, 0f * cellSize) - new Vector3(((float) columnCount - 1) * cellSize, 0, -((float) rowCount - 1) * cellSize) * 0.5f;
            else
                heroPos = new Vector3(((float) columnCount + 2) * cellSize, 0, 0f * cellSize) - new Vector3(((float) columnCount - 1) * cellSize, 0, -((float) rowCount - 1) * cellSize) * 0.5f;

            var heroObject = (GameObject) Object.Instantiate(heroObjectSource, heroPos, Quaternion.identity);
            hero = heroObject.AddComponent<HeroView>();
            hero.heroType = staticGameData.heroTypes[playerDataExt.hero.type];
            hero.mana = playerDataExt.hero.mana;
            hero.maxMana = playerDataExt.hero.maxMana;
            hero.manaPerRound = playerDataExt.hero.manaPerRound;
            hero.skills = new List<string>();
            foreach (var skillId in playerDataExt.hero.skills)
                hero.skills.Add(skillId);
        }

        public override void SetScore(int newScore)
        {
            base.SetScore(newScore);
            // hud is null before Init and after Dispose, so the score text is updated only while a
            // HUD is attached.
            if (hud != null)
                hud.scoreText.text = score.ToString();
        }

        public override void OnRoundFinished()
        {
            base.OnRoundFinished();
            // Mana grows by manaPerRound and is capped at maxMana: mana 8, max 10 and 3 per round
            // gives 11, clamped to 10. Mana already at or above max is left unchanged.
            if (hero.mana < hero.maxMana)
            {
                hero.mana += hero.manaPerRound;
                if (hero.mana > hero.maxMana)
                    hero.mana = hero.maxMana;
            }
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;

            if (hud != null)
            {
                hud.Dispose();
                hud = null;
            }
			if (hero != null)
			{
				hero.Dispose();
				hero = null;
			}
            foreach (var towerView in towers)
            {
                towerView.Dispose();
            }
            towers.Clear();
            base.Dispose();
        }

        public PlayerView() { }
    }
}
