/*
 * Pool growth choices, with INCREMENT as 0 and DOUBLE as 1.
 */
using UnityEngine;


namespace SG
{
    //------------------------- public ---------------------------

    // 池子大小选择方法 
    public enum PoolInflationType
    {
        INCREMENT,
        DOUBLE
    };

}
