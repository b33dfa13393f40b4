/*
 * An empty component that Scene.Build attaches to the menu object.
 */
using UnityEngine;

public class CWSBadge : MonoBehaviour
{
}
