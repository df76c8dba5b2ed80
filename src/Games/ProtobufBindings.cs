/*
 * Registers subtype relationships with protobuf-net's default RuntimeTypeModel, so objects held
 * through a base-class reference serialize and deserialize as their concrete types. Each
 * AddSubType call ties a field number to a derived type under one base. Those numbers must not
 * repeat within a base type, and they must stay fixed once data is written, or stored payloads map
 * to the wrong type. Numbers are grouped per area: 5001 to 5003 for common types, 6001 and 6002
 * for Match-3 Warchess, and 7001 for Match-3 Figures. Registrations only affect serialization that
 * happens after Bind runs.
 */
using Framework.GameCore.Data;
using Framework.Photon.Data.Battle;
using Games.Common.Data;
using Games.Common.Data.Commands;
using Games.Common.Data.Actions;
using Games.M3W.Data;
using Games.M3W.Data.Commands;
using Games.M3W.Data.Actions;

namespace Games 
{
	/// <summary>
	/// ProtobufBindings - register serializable classes
	/// if new class created and need for serialization - add it here
	/// </summary>
	public static class ProtobufBindings
	{
		public static void Bind()
		{
			#region Common
			// 5001 recurs under several bases because each number is scoped to the base type it is
			// added on.
			ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(GameDataBase)].AddSubType(5001, typeof(M3GameDataBase));
			ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(BattleRulesBase)].AddSubType(5001, typeof(M3BattleRules));
			ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(GameResultBase)].AddSubType(5001, typeof(GameResult));
			ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(PlayerDataBase)].AddSubType(5001, typeof (M3PlayerData));
			ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(PlayerTurnResultBase)].AddSubType(5001, typeof (PlayerTurnResult));
			
			//commands
			ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(GameCommandBase)].AddSubType(5001, typeof(SkipTurnGameCommand));
			// Command subtypes share one numbering on GameCommandBase: 5001 to 5003 here, then
			// 6001 for ApplySkillGameCommand below.
			ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(GameCommandBase)].AddSubType(5002, typeof (SurrenderGameCommand));
			ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(GameCommandBase)].AddSubType(5003, typeof (SwapGameCommand));
			#endregion

			#region Match-3 Warchess
			ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(PlayerDescriptionBase)].AddSubType(6001, typeof(PlayerDescription));
			ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(StaticGameDataBase)].AddSubType(6001, typeof(Games.M3W.Data.Static.StaticGameData));
			// M3GameDataBase is itself subtype 5001 of GameDataBase, so GameData is reached
			// through two levels: GameDataBase, then M3GameDataBase, then GameData.
			ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(M3GameDataBase)].AddSubType(6001, typeof(Games.M3W.Data.GameData));
			// The same two-level chain applies here: BattleRulesBase to M3BattleRules to
			// BattleRules.
			ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(M3BattleRules)].AddSubType(6001, typeof (BattleRules));
			// Likewise PlayerDataBase to M3PlayerData to PlayerData.
			ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(M3PlayerData)].AddSubType(6001, typeof (PlayerData));
			// ElementData carries UnitData at 6001 and ChipData at 7001, so both games' elements
			// share one base.
			ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(ElementData)].AddSubType(6001, typeof (UnitData));

			//commands
			ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(GameCommandBase)].AddSubType(6001, typeof(ApplySkillGameCommand));
			

			//actions
			ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(GameActionData)].AddSubType(6001, typeof (SkillApplyActionData));
			// Adding another GameActionData subtype needs a number not yet used on GameActionData,
			// such as one after 6002.
			ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(GameActionData)].AddSubType(6002, typeof (AfterMatchFillActionData));

			#endregion

			#region Match-3 Figures
			// The Figures types hang off the same bases as Warchess, separated only by using 7001
			// instead of 6001.
			ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(StaticGameDataBase)].AddSubType(7001, typeof(Games.M3F.Data.Static.StaticGameData));
			ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(M3GameDataBase)].AddSubType(7001, typeof(Games.M3F.Data.GameData));
			ProtoBuf.Meta.RuntimeTypeModel.Default[typeof(ElementData)].AddSubType(7001, typeof (Games.M3F.Data.ChipData));
			
			#endregion
		}
	}
}
