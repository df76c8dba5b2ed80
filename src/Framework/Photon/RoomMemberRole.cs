using UnityEngine;

namespace Framework.Photon
{
	/// <summary>
	/// Роли участников комнаты
	/// </summary>
	public enum RoomMemberRole : byte
	{
		/// <summary>
		/// Участник не в комнате
		/// </summary>
		NotInRoom,

		/// <summary>
		/// Гость
		/// </summary>
		Guest,

		/// <summary>
		/// Игрок-Хост
		/// </summary>
		HostPlayer,

		/// <summary>
		/// Игрок
		/// </summary>
		Player,

		/// <summary>
		/// Наблюдатель
		/// </summary>
		Spectator
	}
}
