/*
 * Shows the selected hero's name and one SkillInfo widget for each active skill of its type, and
 * hides itself when given no hero. Init sets up the child references and starts hidden. Each
 * UpdateHeroInfo call disposes the previous widgets before building new ones.
 */
using U = UnityEngine;
using UI = UnityEngine.UI;
using ClientFramework.UI;

namespace App.Home
{
	public class HeroInfoPanel : UIElement
	{
		private UI.Text _heroName;
		private U.RectTransform _skillsContainer;
		private System.Collections.Generic.List<SkillInfo> _skills = new System.Collections.Generic.List<SkillInfo>();
		
		public HeroInfoPanel()
		{
		}
		
		public void Init()
		{
			Initialize();
			gameObject.SetActive(false);
		}
		
		protected override bool Initialize ()
		{
			if (!base.Initialize ()) 
			{
				return false;
			}
			
			_dontDestroyOnDispose = true;
			
			// Expects children named Name and Skills under this transform; if either is missing,
			// Find returns null and the GetComponent call throws.
			_heroName = rectTransform.Find("Name").GetComponent<UI.Text>();
			_skillsContainer = rectTransform.Find("Skills").GetComponent<U.RectTransform>();
			return true;
		}
		
		public void UpdateHeroInfo(App.Heroes.Hero hero)
		{
			if(hero == null)
			{
				gameObject.SetActive(false);
				return;
			}
			gameObject.SetActive(true);
			
			_heroName.text = hero.type.id;
			
			ClearSkills();
			
			if(hero.type.skills == null)
			{
				return;
			}
			
			var gameData = ((Games.M3W.Data.Static.StaticGameData) M3WApplication.instance.staticGameDataCollection.GetItem(Games.M3W.MagicNumbers.gameType));
			foreach(string id in hero.type.skills)
			{
				// Every skill id of the hero type must be a key in skillTypes; inactive skills get
				// no widget.
				Games.M3W.Data.Static.SkillType skillType = gameData.skillTypes[id];
				if(!skillType.active)
				{
					continue;
				}
				var skillInfo = Create<SkillInfo>("App/UI/SkillInfo", _skillsContainer, true, true);
				skillInfo.Init(skillType);
				_skills.Add(skillInfo);
			}
		}
		
		private void ClearSkills()
		{
			foreach(SkillInfo skill in _skills)
			{
				skill.Dispose();
			}
			_skills.Clear();
		}
		
		#region IDisposable implementation
		
		public override void Dispose()
		{
			if(isDisposed)
			{
				return;
			}
			// Skill widgets are disposed before the base Dispose tears down this element.
			ClearSkills();
			_heroName = null;
			
			base.Dispose();
		}
		
		#endregion
	}
}
