/*
 * Base for board elements: subclasses supply the color used for matching and their serialized
 * data. Dispose only sets isDisposed, and repeated calls do nothing.
 */
namespace Games.Common.Sim
{ 
	using Framework.GameCore.Data;
	using Framework.GameCore;
	using Games.Common.Data;
	using Games.Common.Data.Actions;
	using Games.Common;

	public abstract class Element : IM3Element
	{
		public abstract ElementColor GetColor();

		public int id
		{
			get;
			protected set;
		}

		public abstract ElementData GetData();

		public bool isDisposed
		{
			get;
			private set;
		}

		public virtual void Dispose()
		{
			if (isDisposed)
			{
				return;
			}

			isDisposed = true;
		}

		protected Element()
		{
		}
	}
}
