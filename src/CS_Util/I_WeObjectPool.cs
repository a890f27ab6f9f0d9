using SG;

namespace CS_Util
{
    /// <summary>
    /// 通用对象池
    /// </summary>
    public interface I_WeObjectPool<idT>
    {

        /// <summary>
        /// 初始化
        /// </summary>
        void S_Init(idT onlyId);


    }

}
