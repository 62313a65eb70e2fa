// Stand-in for the Standard Assets' Water, a renderer that is not rebuilt: UnderwaterEffects only
// finds it and reads its height.
using UnityEngine;

public class Water : MonoBehaviour
{
}
