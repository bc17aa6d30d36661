/*
 * Component with no members; attaching it adds no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateManager : MonoBehaviour
{
  
}
