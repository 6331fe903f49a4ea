/*
 * Enum codes for file size and special build types; the E_SPEC_TYPE values are distinct bits, so
 * they can be combined with |.
 */
namespace Prod_SyteTro
{
    //用于区分文件大小，16K，32K，6K
    public enum E_FILE_TYPE
    {
        e_NORMAL_16K = 1,
        e_NORMAL_32K = 2,
        e_NORMAL_6K = 3,

    }

    public enum E_SPEC_TYPE
    {
        e_NORMAL = 0,
        e_TYPE_TIME_LIMIT = 0x01,       //限时版本
        e_TYPE_SEC_N_WRITE = 0x02,      //安全一次性写功能
        e_TYPE_MCA = 0x04               //电流功耗
    }


}
