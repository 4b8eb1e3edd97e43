/*
 * Marker attribute with no behavior; it tags the tutorial step methods.
 */
using System;

[AttributeUsage(AttributeTargets.Method)]
public class TutorialStepAttribute : Attribute
{
}
