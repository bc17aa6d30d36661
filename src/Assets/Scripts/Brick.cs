/*
 * On Awake, sets each brick's physics layer and theme color from its name, then shrinks it. Names
 * containing "save" (case-sensitive) get layer 10 and the save color; all other names get layer 9
 * and the kill color.
 */
using System;
using UnityEngine;

public class Brick : MonoBehaviour
{
    public ObjectType type;

    new Rigidbody rigidbody;

    void Awake()
    {
        setLayer();

        // Scale is multiplied, so a scale of 1 becomes 0.9.
        transform.localScale *= 0.9f;
    }

    void Start()
    {
        rigidbody = GetComponent<Rigidbody>();
    }

    void addRigidBody()
    {
        Rigidbody r = gameObject.AddComponent<Rigidbody>();
        r.velocity = Vector3.zero;
        r.drag = 2;
    }

    void setLayer()
    {
        ThemedObject t = GetComponent<ThemedObject>();
        

        if (name.Contains("save"))
        {
            gameObject.layer = 10;
            t.color = ObjectColor.SaveColor;
        }
        else
        {
            gameObject.layer = 9;
            t.color = ObjectColor.KillColor;
        }

        t.setMaterial();
    }
}
