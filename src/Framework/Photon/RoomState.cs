using UnityEngine;

namespace Framework.Photon
{
	/// <summary>
	/// Возможные состояния комнаты
	/// </summary>
	public enum RoomState : byte
	{
		/// <summary>
		/// Комната закрыта
		/// </summary>
		Closed = 0,

		/// <summary>
		/// Ожидание результатов матчмейкинга (если есть свободные слоты в комнатах-кандидатах),
		/// или игроков (для приватных комнат) 
		/// </summary>
		Preparing,

		/// <summary>
		/// Игра начата, вся инфа отправлена игрокам
		/// </summary>
		Starting,

		/// <summary>
		/// Идет игра
		/// </summary>
		Running,

		/// <summary>
		/// Игра завершена
		/// </summary>
		Finished,

		/// <summary>
		/// Состояние по умолчанию (то же, что Closed)
		/// </summary>
		Default = Closed
	}
}
