using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
#endif
public class LevelMaker : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    private void buildLevel() {
        

        for (int i = 0; i < transform.childCount; i++)
        {
            var child = transform.GetChild(i).gameObject;

            if(child.name.Contains("Box")) {
                var r = child.AddComponent<Rigidbody>();
                r.mass = 0.001f;
                r.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
                r.drag = 2;
                r.angularDrag = 1;
            }

            child.AddComponent<BoxCollider>();
            child.AddComponent<Brick>();
            if(child.name.Contains("fall")) {
                child.layer = 10;                
            }
            else{
                child.layer = 9;                
            }
        }
    }
}
