/*
 * Registers the extended user data type with protobuf-net so it can travel as the base user data
 * type.
 */
using M3WShared.App.Data;
using ProtoBuf.Meta;

namespace M3WShared.App {
	public static class ProtobufBindings {
		public static void Bind() {
			// Field number 4001 tags the subtype on the wire; this must run before such data is
			// serialised or read.
			RuntimeTypeModel.Default[typeof(Framework.Photon.Data.Users.AppUserData)].AddSubType(
				4001,typeof(M3WAppUserData));
		}
	}
}
