/*
 * Turns an object into a protobuf-net byte array and back, using a fresh in-memory stream on each
 * call.
 */
using System.IO;
using ProtoBuf;

namespace Framework.Photon
{
	public static class ProtobufUtils
	{
		public static byte[] SerializeObject<T>(T obj)
		{
			using (var stream = new MemoryStream())
			{
				Serializer.Serialize<T>(stream, obj);
				return stream.ToArray();
			}
		}

		public static T DeserializeObject<T>(byte[] data)
		{
			using (var stream = new MemoryStream(data))
			{
				return Serializer.Deserialize<T>(stream);
			}
		}
	}
}
