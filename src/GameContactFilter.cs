/*
 * Decides, for each pair of shapes the physics world is about to test, whether they should
 * collide, which gives the game its pass-through and pickup rules. Each pair is first reordered so
 * that the dude, when present, is shape1. Drowned objects then collide with nothing, and pairs of
 * the dude with squidgets, platforms, doors and hearts get their own rules. A second reordering
 * puts a squidget first for its rules against water, hearts and signs. Every other pair, including
 * any without PhysicsObject user data, falls back to the base filter. Collecting a heart changes
 * the scene's health and cooldown and adds the heart to the shared death list.
 */
using System;
using System.Collections.Generic;
using Box2DX.Dynamics;
using Box2DX.Collision;

namespace SquidgetSnatcher
{
    class GameContactFilter : ContactFilter
    {
        DudeObject dude;
        SceneWorld scene;
        /// <summary>
        /// Shared with the caller; collected hearts are appended to it.
        /// </summary>
        List<PhysicsObject> deathList;
        public GameContactFilter(DudeObject d, SceneWorld s, List<PhysicsObject> moreDeath)
        {
            this.dude = d;
            this.scene = s;
            this.deathList = moreDeath;
        }

        public override bool ShouldCollide(Shape shape1, Shape shape2)
        {
            // enforce ordering
            Shape tmp;
            // Only shape2 is checked: if it holds the dude the shapes swap, so every dude test
            // below can assume o1 is the dude.
            if (shape2.GetBody().GetUserData() is DudeObject)
            {
                tmp = shape1;
                shape1 = shape2;
                shape2 = tmp;
            }
            
            // detect collisions between squidgets and the dude
            PhysicsObject o1 = shape1.GetBody().GetUserData() as PhysicsObject;
            PhysicsObject o2 = shape2.GetBody().GetUserData() as PhysicsObject;
            if (o1 != null && o2 != null)
            {
                // A drowned object on either side disables the contact outright, before any other
                // rule is checked.
                if (o1.drowned == true)
                    return false;

                if (o2.drowned == true)
                    return false;


                if (o1.type == PhysicsObject.ObjectType.SQUIDGET 
                    && o2.type == PhysicsObject.ObjectType.SQUIDGET)
                {
                    SquidgetObject s1 = (SquidgetObject)o1;
                    SquidgetObject s2 = (SquidgetObject)o2;
                    // Two squidgets pass through each other when both are NORMAL; if either one is
                    // in any other state, they collide.
                    if (s1.State == SquidgetObject.SquidgetState.NORMAL
                        && s2.State == SquidgetObject.SquidgetState.NORMAL)
                        return false;
                    return true;
                }
                else if (o1.type == PhysicsObject.ObjectType.DUDE)
                {
                    // Collisions between dude and squidgets
                    if (o2.type == PhysicsObject.ObjectType.SQUIDGET)
                    {
                        // Can't collide with a thrown squidget
                        if ((o2 as SquidgetObject).State == SquidgetObject.SquidgetState.THROWN)
                            return false;

                        // Transformed red squidgets allow dude to jump down and up
                        if ((o2 as SquidgetObject).SquidColor == SquidgetObject.SquidgetColor.RED
                            && (o2 as SquidgetObject).State == SquidgetObject.SquidgetState.TRANSFORMED) 
                        {
                            // If the dude is rising, and close to the squidget laterally, don't collide
                            if (dude.Body.GetLinearVelocity().Y < 0 
                                && Math.Abs(dude.Position.X - (o2 as SquidgetObject).Position.X) < 1.0f)
                                return false;

                            // If the squidget is falling, and close to the dude laterally, don't collide
                            if ((o2 as SquidgetObject).Body.GetLinearVelocity().Y > 0
                                && Math.Abs(dude.Position.X - (o2 as SquidgetObject).Position.X) < 1.0f)
                                return false;
                        }
                        // Every other dude–squidget pair collides, including a transformed red
                        // squidget when neither pass-through test above matches.
                        return true;
                    }
                    // Collisions between dude and platform
                    else if (o2.type == PhysicsObject.ObjectType.PLATFORM)
                    {
                        // Dude can't collide with a platform while going upwards
                        if (dude.Body.GetLinearVelocity().Y < 0)
                            return false;
                        // If the dude is sufficiently below a platform (where difference in Y positions of platform - dude< 0.7f), don't collide
                        if ((o2.Position.Y - dude.Position.Y) < 0.7f)
                            return false;
                        // A platform blocks the dude only when he isn't rising and his centre is
                        // at least 0.7 above the platform's centre. With the platform at Y 10, a
                        // dude at 9.5 (difference 0.5) passes through, while a dude at 9.0
                        // (difference 1.0) lands on it.
                        return true;
                    }
                    // Collisions between dude and doors
                    else if (o2.type == PhysicsObject.ObjectType.DOOR)
                    {
                        // A door blocks the dude only within 1 physics unit horizontally of the
                        // door's body centre; farther away the contact is ignored.
                        if (Math.Abs((o1 as DudeObject).Body.GetPosition().X - (o2 as DoorObject).Body.GetPosition().X) > 1)
                            return false;
                        return true;
                    }
                    // Collisions between dude and hearts
                    else if (o2.type == PhysicsObject.ObjectType.HEART)
                    {
                        HeartObject h = shape2.GetBody().GetUserData() as HeartObject;
                        // A heart is taken only while health is under 3 and the pickup cooldown is
                        // zero. The cooldown is then set to 60, so a second heart touched straight
                        // afterwards is left in place.
                        if (scene.Health < 3 && scene.healthGainCooldown == 0)
                        {
                            deathList.Add(h);
                            h.Die();
                            scene.Health++;
                            scene.healthGainCooldown = SceneWorld.HEALTH_GAIN_COOLDOWN;
                        }
                        // Hearts never block the dude, whether or not they are collected.
                        return false;
                    }
                }

                // Second reordering: if shape2 is a squidget it becomes o1. A dude pair whose
                // other side is not a squidget, platform, door or heart, such as a
                // MOVING_PLATFORM, reaches this point unchanged and falls through to the base
                // filter.
                if (shape2.GetBody().GetUserData() is SquidgetObject)
                {
                    o1 = shape2.GetBody().GetUserData() as PhysicsObject;
                    o2 = shape1.GetBody().GetUserData() as PhysicsObject;
                }

                // A squidget never collides with a heart or a sign.
                if (o1.type == PhysicsObject.ObjectType.SQUIDGET)
                {
                    if (o2.type == PhysicsObject.ObjectType.WATER)
                    {
                        SquidgetObject s1 = (SquidgetObject)o1;
                        // Only a thrown blue squidget is forced to hit water; every other
                        // squidget–water pair goes to the base filter.
                        if (s1.SquidColor == SquidgetObject.SquidgetColor.BLUE
                            && s1.State == SquidgetObject.SquidgetState.THROWN)
                            return true;
                    }
                    else if (o2.type == PhysicsObject.ObjectType.HEART
                        || o2.type == PhysicsObject.ObjectType.SIGN)
                        return false;
                }
            }
            // otherwise revert to the base class behavior
           
            return base.ShouldCollide(shape1, shape2);
        }


    }
}
