/*
 * Holds one player's client-side state. Auth data from InitAuthData supplies userId, social data
 * comes from InitSocialData, and the constructor creates the resources and repository collections.
 * GetUserData packs the id and resource values together, and Dispose detaches the resource
 * listener before dropping both collections.
 */
using Framework.Common;
using Framework.Common.Collections;
using Framework.Photon.Data.Users;
using Games.M3W;
using M3WShared.App.Data;
using UnityEngine;

namespace ClientFramework.App
{
	public class AppUser
	{
		public bool isDisposed { get; private set; }
		/// <summary>
		/// Null until InitAuthData has been called with non-null data.
		/// </summary>
		public string userId { get { return _authData != null ? _authData.userId : null; } }
		public UserSocialData socialData { get; protected set; }
		public ValueCollection resources { get; protected set; }
		public Repository repository { get; protected set; }

		protected UserAuthData _authData;
		
		public AppUser ()
		{
			repository = new Repository ();
			
			resources = new ValueCollection ();
			resources.eventMessenger.AddListener ((int)CollectionEvents.ValueChanged, OnResourceChangedEvent);
		}
		
		public void InitAuthData (UserAuthData authData)
		{
			_authData = authData;
		}
		
		public void InitSocialData (UserSocialData socialData)
		{
			this.socialData = socialData;
		}

		public virtual void InitUserData (AppUserData userData)
		{
			// Builds a log line such as " gold=10 gems=5". The base method only logs these values;
			// it does not copy them into resources.
			string resourcesString = string.Empty;
			if (userData.resources != null)
			{
				foreach (string key in userData.resources.Keys)
				{
					resourcesString += " " + key + "=" + userData.resources[key];
				}
			}

			DebugUtils.LogWarning(DebugType.Temp, "InitUserData " + resourcesString);
		}
		
		public virtual AppUserData GetUserData ()
		{
			AppUserData userData = new AppUserData () {
				id = userId,
				resources = resources.GetAllValues ()
			};
			
			return userData;
		}
		
		public virtual UserAuthData GetAuthData ()
		{
			// Returns a clone, so callers cannot change the stored auth data.
			return _authData.MakeClone ();
		}
		
		private void OnResourceChangedEvent (IEvent @event)
		{

		}

		public virtual void Dispose ()
		{
			if (isDisposed)
			{
				return;
			}
			isDisposed = true;
			
			resources.eventMessenger.RemoveListener ((int)CollectionEvents.ValueChanged, OnResourceChangedEvent);
			resources = null;
			repository.Dispose ();
			repository = null;
		}
	}
}
