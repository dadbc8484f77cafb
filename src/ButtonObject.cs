/*
 * Builds a level button as a zero-density physics body whose height depends on whether it starts
 * pressed, and owns the door it opens. The constructor creates the door and registers it with the
 * scene. It then collects a solid box and a thin sensor box and adds the body to the world. Update
 * counts elapsed time and, while pressed, calls the door's MoveUp each frame; Draw crops the
 * sprite to match the state, and RemoveFromWorld takes the door out along with the button.
 */
using Box2DX.Dynamics;
using Box2DX.Collision;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

/* Button
 * 
 * State
 * Normal, pressed.
 * Normal: Top part of the button sticks out.
 * Pressed: Only bottom part of the button.
 * 
 * Properties:
 * 
 * Door object
 *      Button opens door
 */


namespace SquidgetSnatcher
{
    public class ButtonObject : PhysicsObject
    {
        public enum ButtonState
        {
            NORMAL = 1,
            PRESSED = 2
        }

        public enum ButtonType
        {
            DOOR = 1,
            PLATFORM = 2
        }

        public const float BUTTON_SCALE = 1f; 

        public SceneWorld scene;
        public World world;

        public Texture2D buttonTexture;
        public PolygonDef shapeDef;
        public string sensorName; 
        public ButtonState state; 
        public ButtonType type; 

        /// <summary>
        /// Limit for currentTime: once a pressed button's currentTime passes it, Update sets
        /// changeState.
        /// </summary>
        public float timer; 
        public float currentTime; 
        public DoorObject door; 

        /// <summary>
        /// Set by Update when a pressed button's time runs out; nothing in this class clears it.
        /// </summary>
        public bool changeState;

        public ButtonObject(SceneWorld s, World w, Vector2 pos, ButtonState st, float time, 
                            Vector2 doorPos, ButtonType t) : base(w, ObjectType.BUTTON)
        {
            scene = s;
            world = w;
            buttonTexture = Sprites.button;

            state = st;
            type = t;

            timer = time; 
            currentTime = 0;

            changeState = false; 

            // The door gets a back reference to this button and is listed in scene.doorList;
            // RemoveFromWorld undoes both steps.
            door = new DoorObject(s, w, this, doorPos);
            scene.doorList.Add(door);

            if (state == ButtonState.PRESSED) 
            {
                // Box scaling [meters to pixels]
                float boxWidth = buttonTexture.Width * 0.02f / 2f;
                // A pressed button's box is three quarters of the sprite height, matching the crop
                // in Draw. SetAsBox takes half extents, so a 64x64 texture gives 0.64 by 0.48.
                float boxHeight = 0.75f * buttonTexture.Height * 0.02f / 2f;
                Vector2 hitBoxOffset = new Vector2(0f, -0.5f);

                shapeDef = new PolygonDef();
                shapeDef.SetAsBox(boxWidth, boxHeight);
                shapeDef.Density = 0f;

                BodyDef.FixedRotation = true;
                BodyDef.Position = Utils.Convert(pos / SceneWorld.P2M);
                shapes.Add(shapeDef);

                PolygonDef shapeDef2 = new PolygonDef();
                shapeDef2.Density = 0f;
                shapeDef2.IsSensor = true;

                // The sensor shape carries this string in UserData so it can be told apart from
                // the solid box.
                sensorName = "Button_Sensor";

                shapeDef2.UserData = sensorName;
                // Thin sensor strip: 90% of the body's half width, 0.05 half height, shifted by
                // hitBoxOffset after Utils.Convert.
                shapeDef2.SetAsBox(boxWidth * 0.9f, 0.05f, Utils.Convert(hitBoxOffset), 0);
                shapes.Add(shapeDef2);
            }
            else 
            {
                // Box scaling [meters to pixels]
                float boxWidth = buttonTexture.Width * 0.02f / 2f;
                float boxHeight = buttonTexture.Height * 0.02f / 2f;
                Vector2 hitBoxOffset = new Vector2(0f, -0.5f);

                shapeDef = new PolygonDef();
                shapeDef.SetAsBox(boxWidth, boxHeight);
                shapeDef.Density = 0f;

                BodyDef.FixedRotation = true;
                BodyDef.Position = Utils.Convert(pos / SceneWorld.P2M);
                shapes.Add(shapeDef);

                PolygonDef shapeDef2 = new PolygonDef();
                shapeDef2.Density = 0f;
                shapeDef2.IsSensor = true;

                sensorName = "Button_Sensor";

                shapeDef2.UserData = sensorName;
                shapeDef2.SetAsBox(boxWidth * 0.9f, 0.05f, Utils.Convert(hitBoxOffset), 0);
                shapes.Add(shapeDef2);
            }
            AddToWorld();
        }

        public override void Draw()
        {
            SpriteBatch spriteBatch = GameEngine.Instance.spriteBatch;
            Vector2 origin = new Vector2(buttonTexture.Width / 2, buttonTexture.Height / 2);
            Rectangle source = new Rectangle();

            source.X = 0;
            source.Y = 0;
            source.Width = buttonTexture.Width;

            if (state == ButtonState.PRESSED)
            {
                // Pressed buttons draw only the top 75% of rows, e.g. 48 of 64, while origin stays
                // at the centre of the full texture.
                source.Height = (int)(buttonTexture.Height * 0.75f);
            }
            else
            {
                source.Height = buttonTexture.Height;
            }

            spriteBatch.Begin();
            // Position is multiplied by P2M, the constructor having divided by it, then shifted by
            // the camera to give screen coordinates.
            spriteBatch.Draw(buttonTexture, Position * SceneWorld.P2M - scene.cameraPos, source, Color.White,
                   0, origin, BUTTON_SCALE, SpriteEffects.None, 1);
            spriteBatch.End();
            base.Draw();
        }

        public override void Update(SceneWorld scene, float dt)
        {
            currentTime += dt;
           
            // currentTime grows in every state and is only zeroed in the constructor, so a button
            // that starts pressed with time 10 sets changeState on the first frame after its
            // summed dt exceeds 10.
            if (state == ButtonState.PRESSED && currentTime > timer)
            {
                changeState = true; 
            }

            if (state == ButtonState.PRESSED)
            {
                door.MoveUp(); 
            }

            base.Update(scene, dt);
        }

        public string SensorName
        {
            get { return sensorName; }
            set { sensorName = value; }
        }

        public DoorObject Door
        {
            get { return door; }
            set { door = value; }
        }

        /// <summary>
        /// The door leaves the scene list and the physics world before the button's own removal.
        /// </summary>
        public void RemoveFromWorld()
        {
            scene.doorList.Remove(door);
            door.RemoveFromWorld();
            base.RemoveFromWorld(); 
        }

    }
}
