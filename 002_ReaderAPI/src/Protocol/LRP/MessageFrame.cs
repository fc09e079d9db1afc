using System;
using System.Linq;

namespace ReaderAPI.Protocol.LRP
{
    /// <summary>
    /// LRP progocol
    /// </summary>
    abstract class MessageFrame
    {
        #region Message format

        /*
        * Command format
        * ----------------------------------------------------------------------
        * +----------+--------+---------+---------+------------+---------------+
        * | RS232 Flu| Length | ADDR    | CMD     | Data       | CRC           |
        * | 1 Byte   | 1 Byte | 1 Byte  | (1~2)∗  | 0~8 Byte   | 1 Byte        |
        * +----------+--------+---------+---------+------------+---------------+
        * Total length (Length+2) ≤ 32 BYTE （according to  AIM-7error detection and correction of code ）
        * RS232 Flu：    The rule of communication：  ‘ A0’  +Length
        * Length =ADDR+CMD+Data+CRC
        * ADDR：  Reader address  To be set as 0xFF (the issued instructions are for all readers). 
        *       Recommended configuration for each address Reader with a different value of the CMD command：  Command type code   
        * We reserved the last one byte as crc value both in Tx and Rx different to the specification.
        * ----------------------------------------------------------------------
        *
        * Answer format
        * +----------+--------+---------+---------+------------+---------------+
        * | RS232Flu | Length | ADDR    | CMD     | Data       | CRC           |
        * | 1 Byte   | 1 Byte | 1 Byte  | (1~2)∗  | 1~8 Byte   | 1 Byte        |
        * +----------+--------+---------+---------+------------+---------------+
        * Total length (Length+2) ≤ 32 BYTE （according to  AIM-7error detectio  and correction of code ）
        * RS232 Flu：    The rule of communication：  ‘ A0 ‘  +Length
        * Length =ADDR+CMD+STATS+Data+CRC
        * ADDR   For the label machine to transmit the command address， 0xFF is not included.
        *         which is obtained from the host command
        * Recommended configuration for each address label machine different values.
        * CMD   Command type code：  Same with the host command. 
        * STATS   run status byte
        *      It indicates that the command is exectued or not and the reason of failure if any.
        *      The basic rules are as follows：
        *      Successful execution:  0x10 
        *      The label machine prefers to return the correct results.
        * ----------------------------------------------------------------------
        */

        #endregion
        /// <summary>
        /// get the reader message header according to protocol
        /// </summary>
        public static byte MsgHeader
        {
            get { return head; }
        }

        /// <summary>
        /// get the reader message minimal length according to protocol
        /// </summary>
        public static byte MsgMinLen
        {
            get { return msgMinLen; }
        }

        /// <summary>
        /// Default reader address sent in frames built from this class.
        /// </summary>
        protected internal byte address = 0x01;

        /// <summary>
        /// Every frame starts with this byte; Decode scans for it to find frame boundaries.
        /// </summary>
        protected static byte head = 0xA0;

        /// <summary>
        /// Header, length, address, command and CRC: the smallest valid frame. Decode and CRCClass
        /// both depend on this value.
        /// </summary>
        protected static byte msgMinLen = 0x05;

        /// <summary>
        /// Static, so it is shared by every message instance, not held per frame.
        /// </summary>
        protected static byte msgLength;
        protected UInt32 msgType;

        protected byte[] msgBody;
        protected byte crc;

        protected MessageFrame()
        {
        }
    }
}
