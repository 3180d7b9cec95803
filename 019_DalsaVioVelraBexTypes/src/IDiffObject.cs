/*
 * Reads and replaces an object's diff data as a byte array.
 */
namespace DalsaVio.VelraBex.Types
{
    public interface IDiffObject
    {
        byte[] GetDiffBuffer();

        void SetDiffBuffer(byte[] newDiffBuffer);
    }
}
