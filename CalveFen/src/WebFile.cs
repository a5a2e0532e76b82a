/*
 * Declares WebFile, whose static GetFile takes a full file name and returns without using it.
 */
namespace CalveFen 

{
    class WebFile
    {
        public static void GetFile(string FullFileName)
        {
        }

    }
}
