/*
 * Shows a studio splash sprite that fades in, holds and fades out, then hands over to another
 * splash screen. Initialize saves every camera setting into the mOld fields and the two plain
 * fields, then resets the camera to a fixed perspective view. Destroy writes those saved values
 * back, so the capture and the restore must be kept in step whenever a camera property is added to
 * one of them. Activity schedules timed instructions on the splash sprite that change its alpha
 * rate and finally call ActivityIsOver. A push of Enter, Escape, Space or a pad face or Start
 * button pulls that schedule forward.
 */
using FlatRedBall;
using FlatRedBall.Input;
using FlatRedBall.Instructions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Quarantine.Screens;

namespace Quarantine.Screens.SplashScreens
{
	class CE_SplashScreen : Screen
	{
		/// <summary>
		/// Each of these holds the X, Y and Z of one camera property captured in Initialize and
		/// written back component by component in ResetCameraToOriginal.
		/// </summary>
		private Vector3 mOldCameraPosition;
		private Vector3 mOldCameraVelocity;
		private Vector3 mOldCameraRotation;
		private Vector3 mOldCameraAcceleration;
		private Vector3 mOldCameraRotVel;
		private Vector3 mOldCameraRelativePos;
		private Vector3 mOldCameraRelativeAccel;
		private Vector3 mOldCameraRelativeVel;
		private Vector3 mOldCameraRelativeRot;
		private Vector3 mOldCameraRelativeRotVel;

		/// <summary>
		/// Saved with mOrthogonal so that whatever projection the camera had before this screen
		/// comes back on Destroy.
		/// </summary>
		private float mFieldOfView;
		private bool mOrthogonal;

		private Sprite mSplash;
		
		public static string NextScreen;

		public CE_SplashScreen() : base("CE_SplashScreen")
		{
		}

		public override void Initialize()
		{
			// The loaded scene's first sprite becomes mSplash below, so the scene must contain at
			// least one sprite.
			LoadScene("Content\\SplashScreens\\CESplashScreen", null);

			// Every value is captured before any camera write below; moving the writes ahead of
			// the capture would save the zeroed values and lose the original view.
			mFieldOfView = SpriteManager.Camera.FieldOfView;
			mOrthogonal = SpriteManager.Camera.Orthogonal;

			mOldCameraPosition.X = SpriteManager.Camera.X;
			mOldCameraPosition.Y = SpriteManager.Camera.Y;
			mOldCameraPosition.Z = SpriteManager.Camera.Z;

			mOldCameraVelocity.X = SpriteManager.Camera.XVelocity;
			mOldCameraVelocity.Y = SpriteManager.Camera.YVelocity;
			mOldCameraVelocity.Z = SpriteManager.Camera.ZVelocity;

			mOldCameraRotation.X = SpriteManager.Camera.RotationX;
			mOldCameraRotation.Y = SpriteManager.Camera.RotationY;
			mOldCameraRotation.Z = SpriteManager.Camera.RotationZ;

			mOldCameraAcceleration.X = SpriteManager.Camera.XAcceleration;
			mOldCameraAcceleration.Y = SpriteManager.Camera.YAcceleration;
			mOldCameraAcceleration.Z = SpriteManager.Camera.ZAcceleration;

            mOldCameraRotVel.X = SpriteManager.Camera.RotationXVelocity;
			mOldCameraRotVel.Y = SpriteManager.Camera.RotationYVelocity;
			mOldCameraRotVel.Z = SpriteManager.Camera.RotationZVelocity;

			mOldCameraRelativePos.X = SpriteManager.Camera.RelativeX;
			mOldCameraRelativePos.Y = SpriteManager.Camera.RelativeY;
			mOldCameraRelativePos.Z = SpriteManager.Camera.RelativeZ;

			mOldCameraRelativeAccel.X = SpriteManager.Camera.RelativeXAcceleration;
			mOldCameraRelativeAccel.Y = SpriteManager.Camera.RelativeYAcceleration;
			mOldCameraRelativeAccel.Z = SpriteManager.Camera.RelativeZAcceleration;

			mOldCameraRelativeVel.X = SpriteManager.Camera.RelativeXVelocity;
			mOldCameraRelativeVel.Y = SpriteManager.Camera.RelativeYVelocity;
			mOldCameraRelativeVel.Z = SpriteManager.Camera.RelativeZVelocity;

			mOldCameraRelativeRot.X = SpriteManager.Camera.RelativeRotationX;
			mOldCameraRelativeRot.Y = SpriteManager.Camera.RelativeRotationY;
			mOldCameraRelativeRot.Z = SpriteManager.Camera.RelativeRotationZ;

			mOldCameraRelativeRotVel.X = SpriteManager.Camera.RelativeRotationXVelocity;
			mOldCameraRelativeRotVel.Y = SpriteManager.Camera.RelativeRotationYVelocity;
			mOldCameraRelativeRotVel.Z = SpriteManager.Camera.RelativeRotationZVelocity;

			// Puts the camera 40 units out on Z with no rotation, velocity or acceleration, so no
			// motion left over from before moves the splash.
			SpriteManager.Camera.X = 0;
			SpriteManager.Camera.Y = 0;
			SpriteManager.Camera.Z = 40;
			SpriteManager.Camera.XVelocity = 0;
			SpriteManager.Camera.YVelocity = 0;
			SpriteManager.Camera.ZVelocity = 0;
			SpriteManager.Camera.RotationX = 0;
			SpriteManager.Camera.RotationY = 0;
			SpriteManager.Camera.RotationZ = 0;
			SpriteManager.Camera.XAcceleration = 0;
			SpriteManager.Camera.YAcceleration = 0;
			SpriteManager.Camera.ZAcceleration = 0;
			SpriteManager.Camera.RotationXVelocity = 0;
			SpriteManager.Camera.RotationYVelocity = 0;
			SpriteManager.Camera.RotationZVelocity = 0;
			SpriteManager.Camera.RelativeX = 0;
			SpriteManager.Camera.RelativeY = 0;
			SpriteManager.Camera.RelativeZ = 0;
			SpriteManager.Camera.RelativeXAcceleration = 0;
			SpriteManager.Camera.RelativeYAcceleration = 0;
			SpriteManager.Camera.RelativeZAcceleration = 0;
			SpriteManager.Camera.RelativeXVelocity = 0;
			SpriteManager.Camera.RelativeYVelocity = 0;
			SpriteManager.Camera.RelativeZVelocity = 0;
			SpriteManager.Camera.RelativeRotationX = 0;
			SpriteManager.Camera.RelativeRotationY = 0;
			SpriteManager.Camera.RelativeRotationZ = 0;
			SpriteManager.Camera.RelativeRotationXVelocity = 0;
			SpriteManager.Camera.RelativeRotationYVelocity = 0;
			SpriteManager.Camera.RelativeRotationZVelocity = 0;

			// A 45-degree perspective view (pi over 4 radians), set regardless of the projection
			// saved above.
			SpriteManager.Camera.FieldOfView = MathHelper.PiOver4;
			SpriteManager.Camera.Orthogonal = false;


            mSplash = mSprites[0];
            // Starts fully transparent; the alpha-rate instructions scheduled in Activity fade it
            // in from here.
            mSplash.Alpha = 0;

			base.Initialize();
		}

		/// <summary>
		/// Mirror of the capture in Initialize; each property reads back the same vector component
		/// it was saved into.
		/// </summary>
		private void ResetCameraToOriginal()
		{
			SpriteManager.Camera.X = mOldCameraPosition.X;
			SpriteManager.Camera.Y = mOldCameraPosition.Y;
			SpriteManager.Camera.Z = mOldCameraPosition.Z;

			SpriteManager.Camera.XVelocity = mOldCameraVelocity.X;
			SpriteManager.Camera.YVelocity = mOldCameraVelocity.Y;
			SpriteManager.Camera.ZVelocity = mOldCameraVelocity.Z;

			SpriteManager.Camera.RotationX = mOldCameraRotation.X;
			SpriteManager.Camera.RotationY = mOldCameraRotation.Y;
			SpriteManager.Camera.RotationZ = mOldCameraRotation.Z;

			SpriteManager.Camera.XAcceleration = mOldCameraAcceleration.X;
			SpriteManager.Camera.YAcceleration = mOldCameraAcceleration.Y;
			SpriteManager.Camera.ZAcceleration = mOldCameraAcceleration.Z;

			SpriteManager.Camera.RotationXVelocity = mOldCameraRotVel.X;
			SpriteManager.Camera.RotationYVelocity = mOldCameraRotVel.Y;
			SpriteManager.Camera.RotationZVelocity = mOldCameraRotVel.Z;

			SpriteManager.Camera.RelativeX = mOldCameraRelativePos.X;
			SpriteManager.Camera.RelativeY = mOldCameraRelativePos.Y;
			SpriteManager.Camera.RelativeZ = mOldCameraRelativePos.Z;

			SpriteManager.Camera.RelativeXAcceleration = mOldCameraRelativeAccel.X;
			SpriteManager.Camera.RelativeYAcceleration = mOldCameraRelativeAccel.Y;
			SpriteManager.Camera.RelativeZAcceleration = mOldCameraRelativeAccel.Z;

			SpriteManager.Camera.RelativeXVelocity = mOldCameraRelativeVel.X;
			SpriteManager.Camera.RelativeYVelocity = mOldCameraRelativeVel.Y;
			SpriteManager.Camera.RelativeZVelocity = mOldCameraRelativeVel.Z;

			SpriteManager.Camera.RelativeRotationX = mOldCameraRelativeRot.X;
			SpriteManager.Camera.RelativeRotationY = mOldCameraRelativeRot.Y;
			SpriteManager.Camera.RelativeRotationZ = mOldCameraRelativeRot.Z;

			SpriteManager.Camera.RelativeRotationXVelocity = mOldCameraRelativeRotVel.X;
			SpriteManager.Camera.RelativeRotationYVelocity = mOldCameraRelativeRotVel.Y;
			SpriteManager.Camera.RelativeRotationZVelocity = mOldCameraRelativeRotVel.Z;

			SpriteManager.Camera.FieldOfView = mFieldOfView;
			SpriteManager.Camera.Orthogonal = mOrthogonal;
		}
		
		/// <summary>
		/// Returns true on the first tracked pad with A, B, X, Y or Start pushed this frame, and
		/// false if none has one.
		/// </summary>
		private bool AnyXbox360ButtonsPushed()
		{
			for (int i = 0; i < InputManager.Xbox360GamePads.Length; i++)
			{
	            if (InputManager.Xbox360GamePads[i].ButtonPushed(Xbox360GamePad.Button.A) ||
	                InputManager.Xbox360GamePads[i].ButtonPushed(Xbox360GamePad.Button.B) ||
	                InputManager.Xbox360GamePads[i].ButtonPushed(Xbox360GamePad.Button.X) ||
	                InputManager.Xbox360GamePads[i].ButtonPushed(Xbox360GamePad.Button.Y) ||
	                InputManager.Xbox360GamePads[i].ButtonPushed(Xbox360GamePad.Button.Start))
	                return true;
			}
			return false;
		}
		
		/// <summary>
		/// Only Enter, Escape and Space count as a skip; other keys are ignored.
		/// </summary>
		private bool AnyKeysPushed()
		{
			if (InputManager.Keyboard.KeyPushed(Keys.Enter) ||
                InputManager.Keyboard.KeyPushed(Keys.Escape) ||
				InputManager.Keyboard.KeyPushed(Keys.Space))
				return true;
			return false;
		}

		/// <summary>
		/// MethodInstruction refers to this method by its string name, so renaming it means
		/// changing the strings in Activity as well.
		/// </summary>
		private void ActivityIsOver()
		{
			IsActivityFinished = true;
			// Qualified with base because the static NextScreen field declared in this class hides
			// the inherited member of the same name.
			base.NextScreen = "Quarantine.Screens.SplashScreens.FrbSplashScreen";
		}

        public override void Activity(bool firstTimeCalled)
        {
			base.Activity(firstTimeCalled);
            
		    // The first call adds the set of instructions timed from that moment. A rate of
		    // 0.5 per second takes alpha from 0 to 1 in 2 seconds. At +4 the rate turns to -0.5
		    // and brings it back down by +6, when ActivityIsOver ends the screen.
		    if (firstTimeCalled)
		    {
			    mSplash.Instructions.Add(new Instruction<Sprite, float>(
                                            mSplash, "AlphaRate", 0.5f, TimeManager.CurrentTime + 0));
                mSplash.Instructions.Add(new Instruction<Sprite, float>(
                                            mSplash, "AlphaRate", -0.5f, TimeManager.CurrentTime + 4));
                mSplash.Instructions.Add(new MethodInstruction<CE_SplashScreen>(
                    this, "ActivityIsOver", new object[0], TimeManager.CurrentTime + 6));
		    }

			// Skip input is read on every call, so a push shifts whatever of the schedule is still
			// pending.
			if (AnyKeysPushed() || AnyXbox360ButtonsPushed())
			{
                // Moves every pending instruction 3 seconds earlier; for the set added on the first
                // call, the fade-out at +4 becomes due at +1 and the end call at +6 at +3.
                mSplash.Instructions.ShiftTime(-3);

                // Starts the fade-out now and forces alpha to 0 with ActivityIsOver at +1, so a
                // skip finishes the screen about one second after the push instead of up to six.
                mSplash.Instructions.Add(new Instruction<Sprite, float>(
                    mSplash, "AlphaRate", -0.5f, TimeManager.CurrentTime + 0));
                mSplash.Instructions.Add(new Instruction<Sprite, float>(
                    mSplash, "Alpha", 0, TimeManager.CurrentTime + 1));
                mSplash.Instructions.Add(new MethodInstruction<CE_SplashScreen>(
                    this, "ActivityIsOver", new object[0], TimeManager.CurrentTime + 1));
			}
        }

		/// <summary>
		/// Removes the splash sprite and puts back the camera captured in Initialize before the
		/// base screen's own cleanup.
		/// </summary>
		public override void Destroy()
		{
			SpriteManager.RemoveSprite(mSplash);

			ResetCameraToOriginal();
			
            base.Destroy();
		}
    }
}
