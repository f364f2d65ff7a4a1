/*
 * Plain record pairing a labyrinth type with its name, image resource and description.
 */
namespace JDict
{
    public class JDictLbyType
    {
        public ELbyType m_eLbyType;
        public string   m_strName;
        public string   m_strImgResource;
        public string   m_strDesc;

    }
}
