/*
 * Marker with no members; FireCollider burns only objects that carry it.
 */
using UnityEngine;

public class FireableCollider : MonoBehaviour
{
}
