/*
 * Empty component; water contacts are detected by the Water tag instead.
 */
using UnityEngine;

public class Water : MonoBehaviour
{
}
