/*
 * Reads serverOn from the application settings; when it is false, makes a child object named
 * Server under the mediator and returns an OfflineDBProxy added to it.
 */
using ClientFramework.DB;
using ClientFramework.Server;
using UnityEngine;

namespace App.DB
{
	/// <summary>
	/// Без серверов (serverOn false) базу данных заменяет OfflineDBProxy
	/// </summary>
	public class M3WDBMediator : DBMediator
	{
		protected override BasicServerProxy CreateServerProxy()
		{
			if (M3WApplication.instance.settings.serverOn)
			{
				return base.CreateServerProxy();
			}

			var serverObject = new GameObject("Server");
			serverObject.transform.SetParent(transform);

			return serverObject.AddComponent<OfflineDBProxy>();
		}
	}
}
