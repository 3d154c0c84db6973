// Stand-in for two names the protobuf-net package keeps internal (IProtoSerializer does not exist in
// 3.x at all; TypeModel.CallbackType is a non-public nested enum) but the vendored
// src/ProtoBuf/Serializers/SerializerInterfaces.cs names. Declared internal here, so the compiler
// takes these (warning CS0436) instead of the package's; nothing else in src refers to them, and the
// game's ProtoBuf.Serializer calls still go to the package.
namespace ProtoBuf.Serializers
{
	internal interface IProtoSerializer
	{
	}
}

namespace ProtoBuf.Meta
{
	internal abstract class TypeModel
	{
		/// <summary>When a type's serialization callbacks run.</summary>
		internal enum CallbackType
		{
		}
	}
}
