/*
 * Protobuf-serializable action that carries the elements placed after a match, keyed by cell.
 * MakeClone copies the base parameters and then the dictionary.
 */
using System.Collections.Generic;
using ProtoBuf;
using Framework.GameCore.Data;

namespace Games.Common.Data.Actions
{
	[ProtoContract]
	public class AfterMatchFillActionData : GameActionData
	{
		[ProtoMember(1)] public Dictionary<CellPoint, ElementData> elements;

		public AfterMatchFillActionData()
		{
		}

		public override byte type { get { return (byte)GameActionType.AfterMatchFill; } }

		public override GameActionData MakeClone()
		{
			var target = new AfterMatchFillActionData();
			CopyParametersTo(target);
			return target;
		}

		protected override void CopyParametersTo(GameActionData target)
		{
			base.CopyParametersTo(target);

			var actionData = (AfterMatchFillActionData)target;

			// A null map stays null on the clone. Otherwise each entry's key and element data are
			// cloned one by one.
			if (elements != null)
			{
				actionData.elements = new Dictionary<CellPoint, ElementData>();
				foreach (var elementP in elements)
				{
					actionData.elements.Add(elementP.Key.MakeClone(), elementP.Value.MakeClone());
				}
			}
		}
	}
}
