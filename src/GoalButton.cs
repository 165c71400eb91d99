/*
 * Links a trigger object to the Goal that Player scores on validation.
 */
using UnityEngine;

public class GoalButton : MonoBehaviour
{
    public Goal Goal;
}
