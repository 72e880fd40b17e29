/*
 * Adds nothing, so its death applies the civilian penalty from LivingEntity.
 */
using UnityEngine;

public class Human : LivingEntity {

}
