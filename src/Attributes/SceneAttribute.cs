/*
 * Marks a field or property as a scene reference, carrying one read-only flag, InBuildCheck, that
 * defaults to true.
 */
using System;
using UnityEngine;

namespace PsychoticBathtub.Attributes
{
    [AttributeUsage( AttributeTargets.Field | AttributeTargets.Property )]
    public class SceneAttribute : PropertyAttribute
    {
        public bool InBuildCheck { get; }

        public SceneAttribute( bool inBuildCheck = true )
        {
            this.InBuildCheck = inBuildCheck;
        }
    }
}
