/*
 * Calling onUpdate sends this component's key and its field's current text to the static
 * OnValueUpdated event, which every instance shares.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputFieldObject : MonoBehaviour 
{
    public static SendCouple OnValueUpdated;

    public string key;

    public InputField field;


    public void onUpdate() {

        if(OnValueUpdated != null)
            OnValueUpdated(key, field.text);
    }
}
