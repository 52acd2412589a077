/*
 * Detects a sprint request from a horizontal double tap or, when the flick setting is on, from a
 * quick analog flick. Start is called with the controller on a direction press. From the analog
 * stick it opens a flick window or an analog double-tap window; from the digital input it opens a
 * digital double-tap window. Each window opens only when that input is mostly horizontal, and its
 * sign is stored in Dir. Update counts the windows down and, when called with checkInMovement
 * false, arms the check flags that mark a first tap as waiting for its second.
 */
using System;
using Microsoft.Xna.Framework;
using Paris.Game.Controller;
using Paris.Game.Data;

namespace Paris.Game.Actor
{
    public class PlayerSprint
    {
        public float AnalogFlickTimer;
        public float AnalogDoubleTapTimer;
        public bool AnalogCheckDoubleTap;

        public float DigitalDoubleTapTimer;
        public bool DigitalCheckDoubleTap;

        public float Dir;

        /// <summary>
        /// True when the digital window has closed and, unless flick mode is on, the analog
        /// double-tap window too. For example, with digital at 0 and analog at 0.1 outside flick
        /// mode, the sprint is still pending.
        /// </summary>
        public bool HasFailedToTrigger => DigitalDoubleTapTimer <= 0 && ( SettingsSaveGame.StaticSprintOnAnalogFlick || AnalogDoubleTapTimer <= 0 );

        public void Reset()
        {
            AnalogFlickTimer = 0;
            AnalogDoubleTapTimer = 0;
            AnalogCheckDoubleTap = false;
            
            DigitalDoubleTapTimer = 0;
            DigitalCheckDoubleTap = false;

            Dir = 0;
        }
        
        public void Start(GamePlayerController controller)
        {
            Vector2 emptyDirection = controller.GetDirection( controller.MovementAnalog );
            
            if( SettingsSaveGame.StaticSprintOnAnalogFlick )
            {
                // At this point we are only interesting in the horizontal, to dectoed double tap left or right
                if( Math.Abs( emptyDirection.X ) > Math.Abs( emptyDirection.Y ) )
                {
                    AnalogFlickTimer = GameSettings.Singleton.SprintAnalogFlickTime;

                    // Dir becomes -1 or 1 (X cannot be 0 here); a horizontal digital input read
                    // below overwrites it.
                    Dir = Math.Sign( emptyDirection.X );
                }
            }
            else
            {
                // At this point we are only interesting in the horizontal, to dectoed double tap left or right
                if( Math.Abs( emptyDirection.X ) > Math.Abs( emptyDirection.Y ) )
                {
                    AnalogDoubleTapTimer = GameSettings.Singleton.SprintAnalogDoubleTapTime;

                    Dir = Math.Sign( emptyDirection.X );
                }
            }
            
            
            // At this point we are only interesting in the horizontal, to dectoed double tap left or right
            emptyDirection = controller.GetDirection( controller.MovementDigital );

            if( Math.Abs( emptyDirection.X )> Math.Abs( emptyDirection.Y ) )
            {
                DigitalDoubleTapTimer = GameSettings.Singleton.SprintDigitalDoubleTapTime;
                
                Dir = Math.Sign( emptyDirection.X );
            }
        }

        public void Update( float deltaTime, bool checkInMovement = false )
        {
            // In flick mode, a running flick timer takes the countdown and the analog double-tap
            // timer waits that frame. A window that closes also drops its check flag.
            if( SettingsSaveGame.StaticSprintOnAnalogFlick && AnalogFlickTimer > 0 )
            {
                AnalogFlickTimer -= deltaTime;
            }
            else if( AnalogDoubleTapTimer > 0 )
            {
                AnalogDoubleTapTimer -= deltaTime;
                if( AnalogDoubleTapTimer <= 0 && AnalogCheckDoubleTap )
                {
                    AnalogCheckDoubleTap = false;
                }
            }
            if( DigitalDoubleTapTimer > 0 )
            {
                DigitalDoubleTapTimer -= deltaTime;

                if( DigitalDoubleTapTimer <= 0 &&
                    DigitalCheckDoubleTap )
                {
                    DigitalCheckDoubleTap = false;
                }

            }
            
            // With checkInMovement false, each window still open arms its check flag; in flick
            // mode the analog flag is left alone.
            if( !checkInMovement )
            {
                if( DigitalDoubleTapTimer > 0 && !DigitalCheckDoubleTap )
                {
                    DigitalCheckDoubleTap = true;
                }

                if( !SettingsSaveGame.StaticSprintOnAnalogFlick )
                {
                    if( AnalogDoubleTapTimer > 0 && !AnalogCheckDoubleTap )
                    {
                        AnalogCheckDoubleTap = true;
                    }
                }
            }
        }
    }
}
