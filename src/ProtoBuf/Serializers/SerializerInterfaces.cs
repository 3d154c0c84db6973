/*
 * Internal serializer contracts: one adds type-level callback checks, instance creation from a
 * ProtoReader and callback invocation; the other exposes an underlying IProtoSerializer.
 */
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers
{
    internal interface IProtoTypeSerializer : IProtoSerializer
    {
        bool HasCallbacks(TypeModel.CallbackType callbackType);
        bool CanCreateInstance();
        object CreateInstance(ProtoReader source);
        void Callback(object value, TypeModel.CallbackType callbackType, SerializationContext context);
    }

    internal interface ISerializerProxy
    {
        IProtoSerializer Serializer { get; }
    }
}
