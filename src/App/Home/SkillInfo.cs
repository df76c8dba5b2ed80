/*
 * Shows one skill's name, mana cost and icon. Initialize caches the two text fields and Init fills
 * them, so Init must come after Initialize.
 */
namespace App.Home
{
	using ClientFramework.App;
	using ClientFramework.UI;
	using Games.M3W.Data.Static;
	using UnityEngine;
	using UnityEngine.UI;

	public class SkillInfo : UIElement
	{
		public Text nameText;
		public Text manaCostText;

		public SkillType skillType;

		protected override bool Initialize()
		{
			if (!base.Initialize())
				return false;

			nameText = rectTransform.Find("Name").GetComponent<Text>();
			manaCostText = rectTransform.Find("Cost").GetComponent<Text>();

			return true;
		}

		public void Init(SkillType skillType)
		{
			this.skillType = skillType;

			nameText.text = skillType.name;
			manaCostText.text = skillType.manaCost.ToString();

			// The icon path is the skill type's id appended to a fixed folder, and the Image child
			// is looked up on every Init rather than cached.
			Sprite icon = SpriteCache.Instance.GetSprite("M3W/SkillTypes/Images/" + skillType.id);
			rectTransform.Find("Image").GetComponent<Image>().sprite = icon;
		}

		public override void Dispose()
		{
			if (isDisposed)
				return;

			nameText = null;
			manaCostText = null;
			skillType = null;

			base.Dispose();
		}
	}
}
