/*
 * Parses the reply to a general write into a status byte and an EPC taken from offset 2 onward. No
 * request body is built here. ReceivedMessage returns null when no reply body can be extracted
 * from rxData.
 */
using System;
using ReaderAPI.EntityClass;
using ReaderAPI;

namespace ReaderAPI.Protocol.VALLEZO
{
    class GeneralWrite : BaseMessage
    {
     
      
        public GeneralWrite()
            : base()
        { }
       
        public ReceivedInfo ReceivedMessage
         {
             get
             {
                 byte[] rxbody = Decode.getRxMessageData(rxData);
                 if (rxbody == null)
                 {
                     return null;
                 }
                 return new ReceivedInfo(rxbody);
             }
         }
         public class ReceivedInfo : ReaderAPI.Core.ReceivedInfo
         {
             public ReceivedInfo(byte[] buff)
               : base(buff)
             {
             }
             public byte Status
             {
                 get
                 {
                     // An empty reply gives 0x01 rather than 0.
                     byte v = 0x01;
                     if (buff.Length >= 1)
                     {
                         v = buff[0];
                     }
                     return v;
                 }
             }
             public byte[] EPC
             {
                 get
                 { 
                     byte[] epc = null;
                     if(buff.Length>=2)
                     {
                         // Everything after the first two bytes is the EPC. A reply of exactly two
                         // bytes gives an empty array, and a shorter one gives null.
                         epc=new byte[buff.Length-2];
                         Array.Copy(buff,2,epc,0,epc.Length);
                     }
                     return epc;
                 
                 }
             }


         }
    }
}
