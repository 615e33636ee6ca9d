// Replacement for Farseer Physics 3.5 over Aether.Physics2D: joints wrap Aether joints.
using System;
using Microsoft.Xna.Framework;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Joints;
using AJ = nkast.Aether.Physics2D.Dynamics.Joints;

namespace FarseerPhysics.Dynamics.Joints
{
    public abstract class Joint
    {
        internal readonly AJ.Joint J;

        protected Joint(AJ.Joint joint)
        {
            J = joint;
            J.Tag = this;
            J.Broke += (j, error) => { if (Broke != null) Broke(this, error); };
        }

        public event Action<Joint, float> Broke;
        public float Breakpoint { get { return J.Breakpoint; } set { J.Breakpoint = value; } }
        public bool CollideConnected { get { return J.CollideConnected; } set { J.CollideConnected = value; } }
        public bool Enabled { get { return J.Enabled; } set { J.Enabled = value; } }
    }

    public class DistanceJoint : Joint
    {
        private AJ.DistanceJoint D { get { return (AJ.DistanceJoint)J; } }
        public DistanceJoint(Body bodyA, Body bodyB, Vector2 anchorA, Vector2 anchorB, bool useWorldCoordinates = false)
            : base(new AJ.DistanceJoint(bodyA.A, bodyB.A, anchorA, anchorB, useWorldCoordinates)) { }

        public float Frequency { get { return D.Frequency; } set { D.Frequency = value; } }
        public float DampingRatio { get { return D.DampingRatio; } set { D.DampingRatio = value; } }
    }

    public class RevoluteJoint : Joint
    {
        private AJ.RevoluteJoint R { get { return (AJ.RevoluteJoint)J; } }
        public RevoluteJoint(Body bodyA, Body bodyB, Vector2 anchor, bool useWorldCoordinates = false)
            : base(new AJ.RevoluteJoint(bodyA.A, bodyB.A, anchor, useWorldCoordinates)) { }
        public RevoluteJoint(Body bodyA, Body bodyB, Vector2 anchorA, Vector2 anchorB, bool useWorldCoordinates = false)
            : base(new AJ.RevoluteJoint(bodyA.A, bodyB.A, anchorA, anchorB, useWorldCoordinates)) { }

        public bool LimitEnabled { get { return R.LimitEnabled; } set { R.LimitEnabled = value; } }
        public float LowerLimit { get { return R.LowerLimit; } set { R.LowerLimit = value; } }
        public float UpperLimit { get { return R.UpperLimit; } set { R.UpperLimit = value; } }
        public bool MotorEnabled { get { return R.MotorEnabled; } set { R.MotorEnabled = value; } }
        public float MotorSpeed { get { return R.MotorSpeed; } set { R.MotorSpeed = value; } }
        public float ReferenceAngle { get { return R.ReferenceAngle; } set { R.ReferenceAngle = value; } }
        public void SetLimits(float lower, float upper) { R.SetLimits(lower, upper); }
    }

    public class RopeJoint : Joint
    {
        private AJ.RopeJoint R { get { return (AJ.RopeJoint)J; } }
        public RopeJoint(Body bodyA, Body bodyB, Vector2 anchorA, Vector2 anchorB, bool useWorldCoordinates = false)
            : base(new AJ.RopeJoint(bodyA.A, bodyB.A, anchorA, anchorB, useWorldCoordinates)) { }

        public float MaxLength { get { return R.MaxLength; } set { R.MaxLength = value; } }
    }

    public class WheelJoint : Joint
    {
        private AJ.WheelJoint R { get { return (AJ.WheelJoint)J; } }
        public WheelJoint(Body bodyA, Body bodyB, Vector2 anchor, Vector2 axis, bool useWorldCoordinates = false)
            : base(new AJ.WheelJoint(bodyA.A, bodyB.A, anchor, axis, useWorldCoordinates)) { }

        public bool MotorEnabled { get { return R.MotorEnabled; } set { R.MotorEnabled = value; } }
        public float MotorSpeed { get { return R.MotorSpeed; } set { R.MotorSpeed = value; } }
        public float MaxMotorTorque { get { return R.MaxMotorTorque; } set { R.MaxMotorTorque = value; } }
        public float Frequency { get { return R.Frequency; } set { R.Frequency = value; } }
        public float DampingRatio { get { return R.DampingRatio; } set { R.DampingRatio = value; } }
        public float JointTranslation { get { return R.JointTranslation; } }
    }

    public class JointEdge
    {
        private readonly AJ.JointEdge A;
        private JointEdge(AJ.JointEdge edge) { A = edge; }
        /// <summary>
        /// As with ContactEdge, each call makes a new wrapper and there is no Joint or Prev, unlike
        /// Farseer's JointEdge, which holds Joint, Other, Prev and Next.
        /// </summary>
        internal static JointEdge Get(AJ.JointEdge edge) { return edge == null ? null : new JointEdge(edge); }

        public Body Other { get { return (Body)A.Other.Tag; } }
        public JointEdge Next { get { return Get(A.Next); } }
    }
}

namespace FarseerPhysics.Factories
{
    public static class JointFactory
    {
        public static WheelJoint CreateWheelJoint(World world, Body bodyA, Body bodyB, Vector2 anchor, Vector2 axis, bool useWorldCoordinates = false)
        {
            var joint = new WheelJoint(bodyA, bodyB, anchor, axis, useWorldCoordinates);
            world.AddJoint(joint);
            return joint;
        }
    }
}
