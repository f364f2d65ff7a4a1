/*
 * Forwards text and byte loads to one static IResousceLoader. SetLoader must run before any load
 * call, because until then _loader is null and each load throws NullReferenceException. A later
 * SetLoader call replaces the loader for all callers.
 */
namespace JDRModel
{
    public class JDRResourceManager
    {
        private static IResousceLoader _loader;

        public static string LoadText(string path, string ex)
        {
            return _loader.LoadText(path, ex);
        }

        public static byte[] LoadBytes(string path, string ex)
        {
            return _loader.LoadBytes(path, ex);
        }

        public static void SetLoader(IResousceLoader loader)
        {
            _loader = loader;
        }

        public static string LoadFromDataPath(string path, string ex)
        {
            return _loader.LoadFromDataPath(path, ex);
        }
    } 
}
