// Stand-in for UNET's MessageBase, NetworkMessage, NetworkMessageDelegate and MsgType. A message
// class without its own Serialize/Deserialize is written field by field (public instance fields,
// base class first, declaration order) in the formats the engine's post-build step generated:
// int as packed uint32, float, double, bool, string, and arrays as a ushort length then the
// elements (a null array goes as length 0 and comes back empty).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Networking
{
    public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

    public class MsgType
    {
        public const short Connect = 32;
        public const short Disconnect = 33;
        public const short Error = 34;
    }

    public class NetworkMessage
    {
        public NetworkConnection conn;
        internal byte[] payload;

        /// <summary>Reads the message from the start of its bytes (each call reads afresh).</summary>
        public T ReadMessage<T>() where T : MessageBase, new()
        {
            T msg = new T();
            // UNET deserializes from the message's own reader, so there a second call continues
            // after the first message; here every call restarts at byte 0.
            msg.Deserialize(new NetworkReader(payload));
            return msg;
        }
    }

    public abstract class MessageBase
    {
        public virtual void Serialize(NetworkWriter writer)
        {
            List<FieldInfo> fields = Fields(GetType());
            for (int i = 0; i < fields.Count; i++)
                WriteValue(writer, fields[i].FieldType, fields[i].GetValue(this), fields[i]);
        }

        public virtual void Deserialize(NetworkReader reader)
        {
            List<FieldInfo> fields = Fields(GetType());
            for (int i = 0; i < fields.Count; i++)
                fields[i].SetValue(this, ReadValue(reader, fields[i].FieldType, fields[i]));
        }

        static List<FieldInfo> Fields(Type t)
        {
            List<Type> chain = new List<Type>();
            for (Type b = t; b != null && b != typeof(MessageBase); b = b.BaseType) chain.Insert(0, b);
            List<FieldInfo> result = new List<FieldInfo>();
            foreach (Type b in chain)
            {
                FieldInfo[] declared = b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                // metadata tokens follow declaration order
                Array.Sort(declared, delegate(FieldInfo x, FieldInfo y) { return x.MetadataToken.CompareTo(y.MetadataToken); });
                result.AddRange(declared);
            }
            return result;
        }

        static void WriteValue(NetworkWriter writer, Type type, object value, FieldInfo field)
        {
            // Only int, float, double, bool, string and one-dimensional arrays of them are
            // handled. Any other field type, such as Vector3 or uint, throws NotSupportedException
            // at run time, whereas UNET's generated code writes those types.
            if (type == typeof(int)) writer.WritePackedUInt32((uint)(int)value);
            else if (type == typeof(float)) writer.Write((float)value);
            else if (type == typeof(double)) writer.Write((double)value);
            else if (type == typeof(bool)) writer.Write((bool)value);
            else if (type == typeof(string)) writer.Write((string)value);
            else if (type.IsArray && type.GetArrayRank() == 1 && IsElement(type.GetElementType()))
            {
                Array array = (Array)value;
                if (array == null)
                {
                    writer.Write((ushort)0);
                    return;
                }
                if (array.Length > ushort.MaxValue) throw new NotSupportedException("MessageBase: field " + field.Name + " holds more than 65535 elements");
                writer.Write((ushort)array.Length);
                for (int i = 0; i < array.Length; i++)
                    WriteValue(writer, type.GetElementType(), array.GetValue(i), field);
            }
            else throw new NotSupportedException("MessageBase: cannot write field " + field.DeclaringType.Name + "." + field.Name + " of type " + type.Name);
        }

        static object ReadValue(NetworkReader reader, Type type, FieldInfo field)
        {
            if (type == typeof(int)) return (int)reader.ReadPackedUInt32();
            if (type == typeof(float)) return reader.ReadSingle();
            if (type == typeof(double)) return reader.ReadDouble();
            if (type == typeof(bool)) return reader.ReadBoolean();
            if (type == typeof(string)) return reader.ReadString();
            if (type.IsArray && type.GetArrayRank() == 1 && IsElement(type.GetElementType()))
            {
                int count = reader.ReadUInt16();
                Array array = Array.CreateInstance(type.GetElementType(), count);
                for (int i = 0; i < count; i++)
                    array.SetValue(ReadValue(reader, type.GetElementType(), field), i);
                return array;
            }
            throw new NotSupportedException("MessageBase: cannot read field " + field.DeclaringType.Name + "." + field.Name + " of type " + type.Name);
        }

        static bool IsElement(Type t)
        {
            return t == typeof(int) || t == typeof(float) || t == typeof(double) || t == typeof(bool) || t == typeof(string);
        }
    }
}
