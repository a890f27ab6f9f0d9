/*
 * Applies one sorting order to this object. As UI, the object gets an override-sorting Canvas,
 * which is added if it is absent. Otherwise the order is written to every Renderer on the object
 * and its children. Setting Order applies it again at once, and Start applies it once.
 */
using UnityEngine;

public class UIDepth : MonoBehaviour
{
    private int order = 0;
    public int Order
    {
        get { return order; }
        set
        {
            order = value;
            Init();
        }
    }
    public bool isUI = true;
    public bool isUpdate = false;
    void Start()
    {
        Init();
    }

    public void Init()
    {
        if (isUI)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null)
            {
                canvas = gameObject.AddComponent<Canvas>();
            }
            canvas.overrideSorting = true;
            canvas.sortingOrder = order;
        }
        else
        {
            UnityEngine.Renderer[] rens = GetComponentsInChildren<UnityEngine.Renderer>();
            foreach (var item in rens)
            {
                item.sortingOrder = order;
            }
        }
    }
}
