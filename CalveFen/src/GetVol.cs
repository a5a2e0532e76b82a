/*
 * Reads a Windows volume's serial number through the kernel32 GetVolumeInformation call and
 * returns it as lowercase hexadecimal text; of the call's outputs, only the serial number is read
 * back.
 */
using System.Runtime.InteropServices;
namespace CalveFen
{
    public static class GetVol
    {
        [DllImport("kernel32.dll")]
        private static extern int GetVolumeInformation(string lpRootPathName,
               string lpVolumeNameBuffer, int nVolumeNameSize,
               ref int lpVolumeSerialNumber,
               int lpMaximumComponentLength, int lpFileSystemFlags,
               string lpFileSystemNameBuffer, int nFileSystemNameSize);
        public static string GetVolOf(string drvID)
        {
            int MaxFileLength = 0;
            int  VolumeFlags = 0;
            int VolumeSerialNum = 0;
            string VolumeName = null;
            string FileSystemNameBuffer = null;
            // The drive letter is turned into a root path, so "C" becomes "C:\".
            int i = GetVolumeInformation(drvID + ":\\" ,
                VolumeName, 256, ref VolumeSerialNum,
                MaxFileLength,
                VolumeFlags,
                 FileSystemNameBuffer, 256);
            // Formats the 32-bit value as hex; a negative serial prints its two's-complement bits,
            // so -1 gives "ffffffff".
            return VolumeSerialNum.ToString("x");//16进制转换
        }


    }
    
}
