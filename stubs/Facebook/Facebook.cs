// Stand-in for the Facebook Unity SDK (old 6.x API): the types it keeps in namespace Facebook.
namespace Facebook
{
	public delegate void InitDelegate();

	public delegate void FacebookDelegate(FBResult result);

	public enum HttpMethod
	{
		GET
	}
}
