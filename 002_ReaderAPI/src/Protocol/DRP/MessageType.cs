/*
 * Maps DRP message class names to their type codes and back; BaseMessage uses msgClass and Decode
 * uses msgType.
 */
using System.Collections.Generic;
namespace ReaderAPI.Protocol.DRP
{
	public class MessageType
	{
		public static readonly Dictionary<string, uint> msgClass;
		public static readonly Dictionary<uint, string> msgType;
		static MessageType()
		{
			Dictionary<string, uint> classMap = new Dictionary<string, uint>();
			classMap.Add("ReadTag", 145u);
			classMap.Add("TagMsg", 1u);
			MessageType.msgClass = classMap;
			MessageType.msgType = new Dictionary<uint, string>();
			foreach (string current in MessageType.msgClass.Keys)
			{
				// The reverse map is filled from the forward one, so two classes sharing a code
				// would make Dictionary.Add throw when this class is first used.
				MessageType.msgType.Add(MessageType.msgClass[current], current);
			}
		}
	}
}
