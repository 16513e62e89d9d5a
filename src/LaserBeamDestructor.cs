/*
 * Declares an empty component with no behaviour of its own.
 */
using com.ootii.Messages;
using UnityEngine;

public class LaserBeamDestructor : MonoBehaviour
{

}
