/*
 * Builds protocol-specific IReader objects. The two-argument overload finds
 * ReaderAPI.Protocol.<protocol>.Reader by reflection and calls its single-string constructor with
 * the reader name. The three-argument overload picks one of five known Reader classes by name and
 * also sets its connStr.
 */
using System;
using ReaderAPI.Core;

namespace ReaderAPI
{
    internal class ReaderFactory
    {
        /// <summary>
        /// 创建可发送扫描结果信息的读写器
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="readerName"></param>
        /// <returns></returns>
        public static IReader CreateReader(string protocol, string readerName)
        {
            IReader reader = null;
            try
            {
                // throwOnError is true, so an unknown protocol name raises TypeLoadException
                // instead of returning null. A class without a matching string constructor makes
                // CreateInstance throw.
                reader = (IReader)Activator.CreateInstance(Type.GetType("ReaderAPI.Protocol." + protocol + ".Reader", true), new object[] { readerName });
            }
            catch (Exception e)
            {
                throw e;
            }
            return reader;
        }
        /// <summary>
        /// 创建Sevrer读写器
        /// </summary>
        /// <param name="protocol"></param>
        /// <returns></returns>
        public static IReader CreateReader(string protocol,string readerName,string connStr)
        {
            IReader reader = null;
            try
            {
                // Only these five names are handled; any other protocol returns null and the
                // caller's next member access throws.
                switch (protocol)
                {
                    case "CRP":
                        // The object initializer sets connStr right after construction, before the
                        // caller connects.
                        reader = new ReaderAPI.Protocol.CRP.Reader(readerName) { connStr = connStr };
                        break;
                    case "LRP":
                        reader = new ReaderAPI.Protocol.LRP.Reader(readerName) { connStr = connStr };
                        break;
                    case "GRP":
                        reader = new ReaderAPI.Protocol.GRP.Reader(readerName) { connStr = connStr };
                        break;
                    case "GXP":
                        reader = new ReaderAPI.Protocol.GXP.Reader(readerName) { connStr = connStr};
                     break;
                    case "RRP":
                        reader = new ReaderAPI.Protocol.RRP.Reader(readerName) { connStr = connStr };
                        break;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return reader;
        }
    }
  
}
