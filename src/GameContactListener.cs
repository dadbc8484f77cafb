/*
 * Applies the game's collision rules each time Box2D reports a contact point that continues from
 * one step to the next. It takes the point's two shapes and runs a fixed series of checks:
 * grounding, net catches, baskets, bounces, the win sign, drowning, stalagmites, yellow sticking
 * and buttons. Before several checks it swaps the shapes so the one of interest is in shape1, and
 * the swaps add up, so each check sees the order the earlier ones left. It shares state with the
 * scene and the constructor's lists: it changes health, inventory counts and object flags, and
 * adds to death-row, transform, stick and contact-point lists but never removes from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Box2DX.Collision;
using Box2DX.Common;
using Box2DX.Dynamics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;

namespace SquidgetSnatcher
{
    /// <summary>
    /// Holds references to the live game objects and scene lists given at construction, so every
    /// change made here is seen by the scene that owns them.
    /// </summary>
    class GameContactListener : ContactListener
    {
        //game objects
        public DudeObject dude;
        public NetObject net;
        public DoorObject door;
        public List<ButtonObject> buttonList;
        public List<SquidgetObject> squidgets;

        public List<SquidgetObject> squidgetDeathRowList;
        public List<PhysicsObject> deathList;

        public SceneWorld scene;

        /// <summary>
        /// Static, so the rotation through the six hurt sounds carries across every listener
        /// instance and every level; it stays between 1 and 6.
        /// </summary>
        public static int owCount = 1;

        public GameContactListener(DudeObject d, NetObject n, DoorObject dor, List<ButtonObject> b, List<SquidgetObject> s, List<SquidgetObject> death, List<PhysicsObject> moreDeath,
            SceneWorld w)
        {
            dude = d;
            net = n;
            door = dor;
            buttonList = b;
            squidgets = s;
            squidgetDeathRowList = death;
            deathList = moreDeath;
            scene = w;
        }

        /// <summary>
        /// Costs one health point and plays the matching sound; full selects the net-full sound
        /// instead of a hurt cry. The cooldown flag is set even when health is already zero, and
        /// callers check it first, so repeated contact does not drain health every step. Sounds
        /// play only when GameEngine.musicOn is set.
        /// </summary>
        public void Ow(bool full)
        {
            dude.ApplyHealthCooldown = true;
            if (scene.Health > 0)
            {
                scene.Health-=1;
                // Health still above zero means a hurt sound; reaching exactly zero plays a death
                // scream instead.
                if (scene.Health != 0)
                {
                    if (GameEngine.musicOn)
                    {
                        if (full)
                        {
                            Sounds.netFull.Play();
                        } else
                        {
                            switch (owCount)
                            {
                                case 1: Sounds.ow1.Play(); break;
                                case 2: Sounds.ow2.Play(); break;
                                case 3: Sounds.ow3.Play(); break;
                                case 4: Sounds.ow4.Play(); break;
                                case 5: Sounds.ow5.Play(); break;
                                case 6: Sounds.ow6.Play(); break;
                                default: Sounds.ow1.Play(); break;
                            }

                            // The counter only advances when a hurt cry actually plays. For
                            // example, at 6 it plays ow6 and wraps to 1, so the next cry is ow1.
                            if (owCount == 6)
                            {
                                owCount = 1;
                            }
                            else
                            {
                                owCount++;
                            }
                        }
                    }
                }
                else
                {
                    if (GameEngine.musicOn)
                    {
                        // A new Random is made on each death, and each of the two screams is
                        // picked with equal chance at volume 0.6.
                        Random r = new Random();
                        if (r.NextDouble() < 0.5)
                        {
                            Sounds.deathScream1.Play(0.6f, 0f, 0f);
                        }
                        else
                        {
                            Sounds.deathScream2.Play(0.6f, 0f, 0f);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs once per step for each continuing contact point, so every rule below must cope with
        /// being applied again and again while two bodies stay touching.
        /// </summary>
        public override void Persist(ContactPoint point)
        {
            Shape shape1 = point.Shape1;
            Shape shape2 = point.Shape2;

            // Taken before any swap, so the basket check below uses the original shape order and
            // tests both orders itself.
            PhysicsObject p1 = shape1.GetBody().GetUserData() as PhysicsObject;
            PhysicsObject p2 = shape2.GetBody().GetUserData() as PhysicsObject;

            //if shape2 is dude sensor, swap them
            if(dude.dudeSensorName.Equals(shape2.UserData))
            {
                Shape tmp = shape1;
                shape1 = shape2;
                shape2 = tmp;
            }

            //grounding
            if(dude.dudeSensorName.Equals(shape1.UserData))
            {
                // The dude's own body and doors do not count as ground, so touching a door from
                // the side does not let the dude act as if standing.
                if (dude != shape2.GetBody().GetUserData() && !(shape2.GetBody().GetUserData() is DoorObject))
                {
                    dude.Grounded = true;
                }
            }



            //dude net stuff
            //if shape2 is dude net sensor, swap them
            if ((dude.netSensorRightName.Equals(shape2.UserData)) || (dude.netSensorLeftName.Equals(shape2.UserData)))
            {
                Shape tmp = shape1;
                shape1 = shape2;
                shape2 = tmp;
            }

            // A catch is only possible on animation frames 5 and 6 of the catching state, and only
            // with the net sensor on the side the dude is facing.
            if(dude.State == DudeObject.DudeState.STATE_CATCHING)
            {
                if(dude.AnimationFrame == 5 || dude.AnimationFrame == 6)
                {

                    if((dude.netSensorRightName.Equals(shape1.UserData) && dude.FacingRight) ||
                        (dude.netSensorLeftName.Equals(shape1.UserData) && !dude.FacingRight))
                    {
                        if (shape2.GetBody().GetUserData() is SquidgetObject)
                        {
                            SquidgetObject squidget = (SquidgetObject)shape2.GetBody().GetUserData();
                            // The death-row check stops one squidget from being counted again on
                            // later steps while the contact lasts.
                            if(squidget != null && !squidgetDeathRowList.Contains(squidget))
                            {
                                // The first switch only decides whether the colour's inventory is
                                // at its limit. For example, if NumYellow equals YELLOW_INV, the
                                // squidget stays free and the dude is hurt with the net-full sound
                                // unless the cooldown is active. The second switch adds one to the
                                // count only when the catch succeeds.
                                bool caught = true;
                                switch (squidget.SquidColor)
                                {
                                    case SquidgetObject.SquidgetColor.YELLOW:
                                        if (scene.NumYellow == SceneWorld.YELLOW_INV)
                                        {
                                            caught = false;
                                            if (!dude.ApplyHealthCooldown)
                                            {
                                                Ow(true);
                                            }
                                        }
                                        break;
                                    case SquidgetObject.SquidgetColor.RED:
                                        if (scene.NumRed == SceneWorld.RED_INV)
                                        {
                                            caught = false;
                                            if (!dude.ApplyHealthCooldown)
                                            {
                                                Ow(true);
                                            }
                                        }
                                        break;
                                    case SquidgetObject.SquidgetColor.BLUE:
                                        if (scene.NumBlue == SceneWorld.BLUE_INV)
                                        {
                                            caught = false;
                                            if (!dude.ApplyHealthCooldown)
                                            {
                                                Ow(true);
                                            }
                                        }
                                        break;
                                }

                                if (caught)
                                {
                                    switch (squidget.SquidColor)
                                    {
                                        case SquidgetObject.SquidgetColor.YELLOW:
                                            scene.NumYellow += 1;
                                            break;
                                        case SquidgetObject.SquidgetColor.RED:
                                            scene.NumRed += 1;
                                            break;
                                        case SquidgetObject.SquidgetColor.BLUE:
                                            scene.NumBlue += 1;
                                            break;
                                    }
                                    squidget.State = SquidgetObject.SquidgetState.CAUGHT;
                                    squidgetDeathRowList.Add(squidget);
                                }
                            }
                        }

                    }
                }
            }



            //squidget grounding
            foreach (SquidgetObject squidget in squidgets)
            {
                //if shape2 is squidget sensor, swap them
                if (squidget.SensorName.Equals(shape2.UserData))
                {
                    Shape tmp = shape1;
                    shape1 = shape2;
                    shape2 = tmp;
                }
                if (squidget.SensorName.Equals(shape1.UserData) && squidget != shape2.GetBody().GetUserData() &&
                    !(shape2.GetBody().GetUserData() is DudeObject) && !(shape2.GetBody().GetUserData() is WaterObject))
                {
                    squidget.Grounded = true;
                }
            }


            //basket stuff **maybe
            if(p1.type == PhysicsObject.ObjectType.SQUIDGET && p2.type == PhysicsObject.ObjectType.BASKET)
            {
                SquidgetObject squidget = (SquidgetObject)p1;
                squidget.Grounded = false;
                if(squidget.State == SquidgetObject.SquidgetState.TRANSFORMED)
                {
                    squidget.State = SquidgetObject.SquidgetState.TRANSFORMED;
                }
            } else if(p2.type == PhysicsObject.ObjectType.SQUIDGET && p1.type == PhysicsObject.ObjectType.BASKET)
            {
                SquidgetObject squidget = (SquidgetObject)p2;
                squidget.Grounded = false;
                if (squidget.State == SquidgetObject.SquidgetState.TRANSFORMED)
                {
                    squidget.State = SquidgetObject.SquidgetState.TRANSFORMED;
                }
            }



            //red squidget bounce
            if(!shape1.IsSensor && !shape2.IsSensor)
            {
                if(shape1.GetBody().GetUserData() is DudeObject && shape2.GetBody().GetUserData() is SquidgetObject ||
                    shape1.GetBody().GetUserData() is SquidgetObject && shape2.GetBody().GetUserData() is DudeObject)
                {
                    SquidgetObject squidget = null;
                    DudeObject d = null;
                    if (shape2.GetBody().GetUserData() is SquidgetObject)
                    {
                        squidget = shape2.GetBody().GetUserData() as SquidgetObject;
                        d = shape1.GetBody().GetUserData() as DudeObject;
                    }
                    else
                    {
                        squidget = shape1.GetBody().GetUserData() as SquidgetObject;
                        d = shape2.GetBody().GetUserData() as DudeObject;
                    }

                    // A squidget in its normal state hurts the dude, at most once until the
                    // cooldown flag is cleared.
                    if (squidget.State == SquidgetObject.SquidgetState.NORMAL && !d.ApplyHealthCooldown)
                    {
                        Ow(false);
                    }

                    // A transformed red squidget acts as a spring: the dude keeps its horizontal
                    // speed and its vertical speed is set to -15. This uses the dude field rather
                    // than d, which is the same object whenever the dude field refers to the only
                    // DudeObject.
                    if(squidget.SquidColor == SquidgetObject.SquidgetColor.RED && squidget.State == SquidgetObject.SquidgetState.TRANSFORMED)
                    {
                        Vector2 v = new Vector2(dude.Body.GetLinearVelocity().X, -15f);
                        dude.Body.SetLinearVelocity(Utils.Convert(v));
                        if (GameEngine.musicOn)
                        {
                            Sounds.bounce.Play();
                        }
                    }
                }
            }

            //squidget to squidget
            //red squidget
            if(shape1.GetBody().GetUserData() is SquidgetObject && shape2.GetBody().GetUserData() is SquidgetObject)
            {
                SquidgetObject s1 = shape1.GetBody().GetUserData() as SquidgetObject;
                SquidgetObject s2 = shape2.GetBody().GetUserData() as SquidgetObject;
                // When both squidgets touch, the one with the smaller Y than a transformed red
                // squidget is given a vertical speed of -15 and keeps its horizontal speed. At
                // most one of the two is launched per step.
                if (s1.SquidColor == SquidgetObject.SquidgetColor.RED && s1.State == SquidgetObject.SquidgetState.TRANSFORMED
                    && s1.Body.GetPosition().Y > s2.Body.GetPosition().Y)
                {
                    Vector2 v = new Vector2(s2.Body.GetLinearVelocity().X, -15f);
                    s2.Body.SetLinearVelocity(Utils.Convert(v));
                }
                else if(s2.SquidColor == SquidgetObject.SquidgetColor.RED && s2.State == SquidgetObject.SquidgetState.TRANSFORMED
                    && s1.Body.GetPosition().Y < s2.Body.GetPosition().Y)
                {
                    Vector2 v = new Vector2(s1.Body.GetLinearVelocity().X, -15f);
                    s1.Body.SetLinearVelocity(Utils.Convert(v));
                }
            }


            //dude-sign contact
            if(shape1.GetBody().GetUserData() is DudeObject && (shape2.GetBody().GetUserData() is SignObject))
            {
                // The win needs the dude's centre within 1 unit horizontally of the sign, not just
                // any touch; music is stopped at the same moment.
                if (System.Math.Abs(shape2.GetBody().GetPosition().X - shape1.GetBody().GetPosition().X) < 1f)
                {
                    scene.Win = true;
                    MediaPlayer.Stop();
                }
            }

            //water physics
            if(shape2.GetBody().GetUserData() is WaterObject)
            {
                Shape tmp = shape1;
                shape1 = shape2;
                shape2 = tmp;
            }
            if(shape1.GetBody().GetUserData() is WaterObject)
            {
                SquidgetObject squid = null;
                bool floating = false;
                if(shape2.GetBody().GetUserData() is SquidgetObject)
                {
                    squid = (SquidgetObject)shape2.GetBody().GetUserData();

                    // Only blue squidgets in a non-normal state float. onWater is written on every
                    // step of water contact, so it becomes false again if the squidget reverts to
                    // normal.
                    floating = (squid.SquidColor == SquidgetObject.SquidgetColor.BLUE) && (squid.State != SquidgetObject.SquidgetState.NORMAL);
                    squid.onWater = floating;
                }

                // Only the water's solid shape drowns things; its sensor, stalagmites, baskets and
                // floating squidgets are exempt.
                if(!shape1.IsSensor && !(shape2.GetBody().GetUserData() is StalagmiteObject) && !(shape2.GetBody().GetUserData() is BasketObject)
                    && !floating)
                {
                    PhysicsObject obj = (PhysicsObject)shape2.GetBody().GetUserData();
                    WaterObject wo = (WaterObject)shape1.GetBody().GetUserData();
                    // Any object other than the dude drowns on contact. The dude drowns only when
                    // its X, shifted by 0.392 and 0.378, lies inside the water's half-width of
                    // width*size/P2M*WATER_SCALE/2 on either side of the water's centre, so
                    // grazing the edge is not enough.
                    if(obj.type != PhysicsObject.ObjectType.DUDE || (dude.Position.X+0.392f > (wo.Position.X-wo.width*wo.size/SceneWorld.P2M*WaterObject.WATER_SCALE/2f) && dude.Position.X + 0.378f < (wo.Position.X + wo.width * wo.size / SceneWorld.P2M * WaterObject.WATER_SCALE / 2f)))
                    {
                        obj.drowned = true;
                        // Reset to 35 on every step the contact persists, so the drown timer
                        // cannot run down while the object still touches the water.
                        obj.drownTime = 35;
                        obj.Body.SetLinearVelocity(new Vec2(0, -1));
                        obj.Body.ApplyImpulse(new Vec2(0, -1), obj.Body.GetWorldCenter());
                    }
                }
            }

            //squidget stalagmite contact, break stalagmite
            if (shape1.GetBody().GetUserData() is SquidgetObject && shape2.GetBody().GetUserData() is StalagmiteObject ||
                shape1.GetBody().GetUserData() is StalagmiteObject && shape2.GetBody().GetUserData() is SquidgetObject)
            {
                SquidgetObject squidget = null;
                StalagmiteObject stala = null;
                if (shape2.GetBody().GetUserData() is SquidgetObject)
                {
                    squidget = shape2.GetBody().GetUserData() as SquidgetObject;
                    stala = shape1.GetBody().GetUserData() as StalagmiteObject;
                }
                else
                {
                    squidget = shape1.GetBody().GetUserData() as SquidgetObject;
                    stala = shape2.GetBody().GetUserData() as StalagmiteObject;
                }

                // Only a thrown yellow squidget breaks stalagmites. It pushes with an impulse of
                // 100 in its direction of travel: a negative X velocity gives -1, while zero or
                // positive gives +1. The push is applied 2 units off the stalagmite's centre in Y,
                // so it tips as well as slides.
                if(squidget.State == SquidgetObject.SquidgetState.THROWN && squidget.SquidColor == SquidgetObject.SquidgetColor.YELLOW)
                {
                    int direction = 1;
                    if (squidget.Body.GetLinearVelocity().X < 0)
                    {
                        direction = -1;
                    }
                    stala.Body.ApplyImpulse(new Vec2(direction*100, 0), new Vec2(stala.Body.GetWorldCenter().X, stala.Body.GetWorldCenter().Y-(2)));
                }
            }

            //squidget stick, only if squidget is yellow and thrown
            if (shape2.GetBody().GetUserData() is SquidgetObject)
            {
                Shape tmp = shape1;
                shape1 = shape2;
                shape2 = tmp;
            }

            if(shape1.GetBody().GetUserData() is SquidgetObject && ((SquidgetObject)shape1.GetBody().GetUserData()).SquidColor == SquidgetObject.SquidgetColor.YELLOW)
            {
                if (((SquidgetObject)shape1.GetBody().GetUserData()).State == SquidgetObject.SquidgetState.THROWN && !(shape2.GetBody().GetUserData() is DudeObject))
                {
                    if (shape2.GetBody().GetUserData() is BasketObject || shape2.GetBody().GetUserData() is WaterObject)
                    {
                        // Returning here skips every later check, the button check included, as
                        // well as base.Persist.
                        return;
                    }

                    SquidgetObject s = (SquidgetObject)shape1.GetBody().GetUserData();

                    // Guards against adding the same squidget on later steps. The squidget joins
                    // both lists whatever it hit; the nested checks below only decide whether the
                    // other object and point are recorded as a stick target.
                    if (!scene.yellowTransformList.Contains(s) && !scene.squidgetDeathRowList.Contains(s))
                    {
                        scene.squidgetDeathRowList.Add(s);
                        scene.yellowTransformList.Add(s);

                        // A stick is not recorded on stalagmites, doors, or platforms and dirt
                        // whose CanStick refuses this squidget.
                        if (!(shape2.GetBody().GetUserData() is StalagmiteObject))
                        {
                            if (!(shape2.GetBody().GetUserData() is BasketObject) || ((BasketObject)shape2.GetBody().GetUserData()).IsInBasket((SquidgetObject)shape1.GetBody().GetUserData()))
                            {
                                if (!(shape2.GetBody().GetUserData() is PlatformObject) || ((PlatformObject)shape2.GetBody().GetUserData()).CanStick(s))
                                {
                                    if (!(shape2.GetBody().GetUserData() is DirtObject) || ((DirtObject)shape2.GetBody().GetUserData()).CanStick(s))
                                    {
                                        if (!(shape2.GetBody().GetUserData() is DoorObject))
                                        {
                                            // Both lists are added to together, so entry i in
                                            // objectStickList pairs with contact position i in
                                            // contactPointList.
                                            scene.objectStickList.Add((PhysicsObject)shape2.GetBody().GetUserData());
                                            scene.contactPointList.Add(point.Position);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //squidget bounce
            //shape 1 will always be squidget
            if(shape1.GetBody().GetUserData() is SquidgetObject && ((SquidgetObject)shape1.GetBody().GetUserData()).SquidColor != SquidgetObject.SquidgetColor.YELLOW)
            {
                if (((SquidgetObject)shape1.GetBody().GetUserData()).State == SquidgetObject.SquidgetState.THROWN && !(shape2.GetBody().GetUserData() is DudeObject))
                {
                    SquidgetObject squidget = (SquidgetObject)shape1.GetBody().GetUserData();
                    // When the contact point's Y is greater than the squidget's own Y, the
                    // horizontal speed becomes -0.3 times the throw speed. For example, a throw at
                    // X speed 10 now moves at -3, while the vertical speed is kept.
                    if (point.Position.Y > squidget.Position.Y)
                    {
                        Vector2 v = new Vector2(-0.3f *squidget.thrownVelocity.X, squidget.Body.GetLinearVelocity().Y);
                        squidget.Body.SetLinearVelocity(Utils.Convert(v));
                    }
                }
            }

            //button/dude contact, make sure directional dude is going in
            if (shape2.GetBody().GetUserData() is DudeObject)
            {
                Shape tmp = shape1;
                shape1 = shape2;
                shape2 = tmp;
            }

            // Read with as, so bodies whose user data is not a PhysicsObject come back null and
            // skip the button check.
            PhysicsObject p = shape1.GetBody().GetUserData() as PhysicsObject;
            PhysicsObject pp = shape2.GetBody().GetUserData() as PhysicsObject;

            if(p != null)
            {
                if(pp != null)
                {
                    if(pp.type == PhysicsObject.ObjectType.BUTTON)
                    {
                        ButtonObject btn = (ButtonObject)pp;
                        // The presser's X must lie within half the button sprite's width,
                        // converted by P2M, plus 0.388 on either side of the button's X. This
                        // stops an edge touch from pressing it.
                        if (p.Position.X < pp.Position.X + (Sprites.button.Width / 2) / SceneWorld.P2M + 0.388f && p.Position.X > pp.Position.X - (Sprites.button.Width / 2) / SceneWorld.P2M - 0.388f)
                        {
                            // Only contacts with the button's sensor shape count, so touching the
                            // button's solid body alone does nothing.
                            if (btn.SensorName.Equals(shape1.UserData) || btn.SensorName.Equals(shape2.UserData))
                            {
                                // Only a button in its normal state is flagged. changeState is
                                // just set here and left for other code to act on, so repeated
                                // steps do not press it twice.
                                if (btn.state == ButtonObject.ButtonState.NORMAL)
                                {
                                    btn.changeState = true;
                                }
                            }
                        }
                    }
                }
            }

            // Reached only when the yellow-squidget early return above was not taken.
            base.Persist(point);
        }
    }
}
