using System.Collections.Generic;
using UnityEngine;

public class Pool
{
    public GameObject template;
    public int max;
    public Stack<Drop> objects = new Stack<Drop>();

    private int _made;

    public Pool(GameObject template)
    {
        this.template = template;
    }

    /// <summary>
    /// a drop from the stack, else a new copy of the template while fewer than max exist; null when all are out.
    /// </summary>
    public Drop get()
    {
        if (objects.Count > 0)
            return objects.Pop();

        if (_made >= max)
            return null;

        _made++;
        Drop drop = Object.Instantiate(template).GetComponent<Drop>();
        drop.setPool(this);
        return drop;
    }
}
