/*
 * Result codes the server returns; only success, zero, is defined.
 */
namespace Framework.Photon
{
	public enum ServerReturnCodes
	{
		OK = 0
	}
}
