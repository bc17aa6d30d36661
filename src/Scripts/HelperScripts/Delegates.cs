using UnityEngine;

public delegate void SendLevel(Level level);

public delegate void SendGameObject(GameObject obj);

public delegate void SendCouple(string key, string value);

public delegate void NoParameterDelegate();

public delegate float Ease(float t);
