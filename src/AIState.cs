/*
 * Four state values: Normal, Idle, Attacktive and Weak; Normal is the default.
 */
namespace Zalvavo
{
    public enum AIState { Normal, Idle, Attacktive, Weak }
}
