/*
 * Standing wave ratio result: forward and backward readings, a calc type, the SWR and the return
 * loss.
 */
namespace ReaderAPI.EntityClass
{
    public class SWRParameter
    {
         public ushort Forward;
         public ushort Backward;
         public byte CalcType;
         public double SWR;
         public double ReturnLoss;

    }
}
