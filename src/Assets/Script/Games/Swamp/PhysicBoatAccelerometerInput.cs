/*
 * Subclass of Accelerometer that adds no members of its own.
 */
using UnityEngine;

public class PhysicBoatAccelerometerInput : Accelerometer {
}
