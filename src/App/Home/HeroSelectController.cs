/*
 * Runs a horizontal hero carousel on the home screen. UpdateUserHeroes places one hero model per
 * owned hero, 4 units apart, in a container. Update moves that container while the mouse drags
 * across the swipe area. On release it commits the nearest index, makes that hero the user's
 * current hero and refreshes the HeroInfoPanel, and the container then eases to that hero. A
 * hero's index is its position in the enumeration of _heroGOCollection keys, which GetCurrentHero
 * and GetHeroOffset both walk.
 */
using System;
using ClientFramework.App;
using ClientFramework.UI;
using U = UnityEngine;
using UI = UnityEngine.UI;
using Framework.Common.Collections;
using App.Heroes;
using ClientFramework;
using App.Users;

namespace App.Home
{
	public class HeroSelectController : BasePumpBehaviour
	{
		private U.GameObject _backgroundGO;
		private U.Transform _heroesContainer;
		private bool _touched;
		private U.Vector3 _touchStartPos;
		private System.Collections.Generic.Dictionary<int, U.GameObject> _heroGOCollection = new System.Collections.Generic.Dictionary<int, U.GameObject>();
		private U.Vector3 _itemOffset = new U.Vector3(4, 0, 0);
		/// <summary>
		/// _heroOffset is the committed hero index; _currentHeroOffset is the rounded, clamped
		/// index under the drag, copied into _heroOffset on release.
		/// </summary>
		private int _heroOffset;
		private int _currentHeroOffset;
		private U.Vector3 _currentOffset;
		private HomeScreen _homeScreen;
		private U.RectTransform _swipeArea;
		private HeroInfoPanel _heroInfoPanel;
		
		public HeroSelectController()
		{
		}

		public void Init(HomeScreen homeScreen)
		{
			// _homeScreen must be set before Initialize, which reads it to find SwipeArea and
			// HeroInfo.
			_homeScreen = homeScreen;
			Initialize();
		}
		
		protected override bool Initialize ()
		{
			if (!base.Initialize ()) 
			{
				return false;
			}
			
			_swipeArea = _homeScreen.rectTransform.Find("SwipeArea").GetComponent<U.RectTransform>();

			U.GameObject heroInfoPanelGO = _homeScreen.rectTransform.Find("HeroInfo").gameObject;
			_heroInfoPanel = heroInfoPanelGO.AddComponent<HeroInfoPanel>();
			_heroInfoPanel.Init();
			
			U.GameObject prefab = U.Resources.Load<U.GameObject>("App/HeroesPlacement");
			_backgroundGO = U.Object.Instantiate(prefab);
			_backgroundGO.transform.SetParent(transform, false);
			
			var heroesContainerGO = new U.GameObject("Container");
			_heroesContainer = heroesContainerGO.transform;
			_heroesContainer.SetParent(transform);
			
			// The controller starts inactive, so Update does nothing until it is activated.
			gameObject.SetActive(false);
			
			return true;
		}
		
		protected override void OnDisable ()
		{
			// Dropping the drag on disable keeps an unreleased swipe from carrying over when the
			// object is shown again.
			_touched = false;
		}
		
		protected override void Update ()
		{
			if(!_touched && U.Input.GetMouseButton(0))
			{
				if(ClientApplication.instance.canvasController.IsRectTransformUnderMouse(_swipeArea))
				{
					_touched = true;
					_touchStartPos = U.Input.mousePosition;
				}
			}
			else if(_touched && !U.Input.GetMouseButton(0))
			{
				_touched = false;
				_heroOffset = _currentHeroOffset;
				App.Heroes.Hero heroSelected = GetCurrentHero();
				M3WAppUser user = (M3WAppUser)ClientApplication.instance.appUser;
				if(user.currentHero != heroSelected)
				{
					user.currentHero = heroSelected;
					_heroInfoPanel.UpdateHeroInfo(heroSelected);
				}
			}
			if(_touched)
			{
				// Each 250 pixels of horizontal drag moves one hero, and dragging toward smaller x
				// goes to higher indices. For example, with _heroOffset 1, start x 600 and current
				// x 300, the distance is 300 and the direction 1. Then 300 / 250 = 1.2 rounds to
				// 1, so _currentHeroOffset is 2, clamped to 0..count-1 (or -1 with no heroes). The
				// container then sits at x = 4 * -(1 + 1.2) = -8.8.
				float swipeFactor = 250;
				float swipeDistance = _touchStartPos.x - U.Input.mousePosition.x;
				float swipeDirection = swipeDistance < 0 ? -1 : 1;
				
				float swipeLength = UnityEngine.Mathf.Abs(swipeDistance);
			
				_currentHeroOffset = UnityEngine.Mathf.Min(
					_heroGOCollection.Count - 1,
					UnityEngine.Mathf.Max(
						0,
						_heroOffset + (int)UnityEngine.Mathf.Round(swipeDirection * swipeLength / swipeFactor)
					)
				);
				
				// The position uses the unrounded, unclamped value, so the container follows the
				// drag smoothly and can move past either end.
				_currentOffset = _itemOffset * -(_heroOffset + (swipeDirection * swipeLength / swipeFactor));
				_heroesContainer.position = _currentOffset;
			}
			else if(U.Vector3.Distance(_currentOffset, _itemOffset * -_heroOffset) > 0)
			{
				// After release, the container moves at most 0.2 units per frame toward -4 times
				// the committed index.
				_currentOffset = U.Vector3.MoveTowards(_currentOffset, _itemOffset * -_heroOffset, 0.2f);
				
				_heroesContainer.position = _currentOffset;
			}
		}
		
		public void UpdateUserHeroes()
		{
			ItemCollection<int, App.Heroes.Hero> items = ClientApplication.instance.appUser.repository.GetCollection<int, App.Heroes.Hero>(RepositoryNames.Heroes);
			int index = 0;
			foreach(int id in items.GetKeys())
			{
				App.Heroes.Hero hero = items.GetItem(id);
				U.GameObject prefab = U.Resources.Load<U.GameObject>("M3W/Heroes/" + hero.type.id);
				// Hero i sits at local x = 4 * i inside the container, so a container x of -4 * k
				// brings hero k to world x 0.
				U.GameObject go = (U.GameObject)U.Object.Instantiate(prefab, _itemOffset * index, U.Quaternion.identity);
				go.transform.SetParent(_heroesContainer, false);
				// Add throws on an id already present, so Clear must run before this method is
				// called again.
				_heroGOCollection.Add(id, go);
				++index;
			}
			M3WAppUser user = (M3WAppUser)ClientApplication.instance.appUser;
			// currentHero must be non-null; if it is not among the placed heroes, GetHeroOffset
			// returns -1 and GetCurrentHero then returns null.
			_heroOffset = GetHeroOffset(user.currentHero);
			_currentHeroOffset = _heroOffset;
			_currentOffset = _itemOffset * -_currentHeroOffset;
			_heroesContainer.position = _currentOffset;
			_heroInfoPanel.UpdateHeroInfo(GetCurrentHero());
		}
		
		public void Clear()
		{
			foreach(var item in _heroGOCollection)
			{
				U.Object.Destroy(item.Value);
			}
			_heroGOCollection.Clear();
		}
		
		public App.Heroes.Hero GetCurrentHero()
		{
			ItemCollection<int, App.Heroes.Hero> items = ClientApplication.instance.appUser.repository.GetCollection<int, App.Heroes.Hero>(RepositoryNames.Heroes);
			int index = 0;
			foreach(int heroId in _heroGOCollection.Keys)
			{
				if(index == _heroOffset)
				{
					return items.GetItem(heroId);
				}
				++index;
			}
			return null;
		}
		
		public int GetHeroOffset(App.Heroes.Hero hero)
		{
			int index = 0;
			foreach(int heroId in _heroGOCollection.Keys)
			{
				if(hero.id == heroId)
				{
					return index;
				}
				++index;
			}
			return -1;
		}
		
		#region IDisposable implementation
		
		public override void Dispose()
		{
			if(isDisposed)
			{
				return;
			}
			
			Clear();
			if(_heroesContainer != null)
			{
				U.Object.Destroy(_heroesContainer.gameObject);
				_heroesContainer = null;
			}
			if(_backgroundGO != null)
			{
				U.Object.Destroy(_backgroundGO);
				_backgroundGO = null;
			}
			if(_heroInfoPanel != null)
			{
				_heroInfoPanel.Dispose();
				_heroInfoPanel = null;
			}
			_swipeArea = null;
			_homeScreen = null;
			
			base.Dispose();
		}
		
		#endregion
	}
}
