/*
 * Sets the store app id, asks the host for the scaled screen size, builds a small, medium or large
 * game from the returned width, starts it, then loops forever checking system events and updating
 * the host.
 */
using System;

using PixelEngine;
using Sce.PlayStation.Core;
using Alone;

namespace Alone
{
    public class AppMain
    {
        static void Main( string[] args )
        {
            // Definimos el id del juego.
            AppStore.AppID = "YOUR_APP_ID";

            int x = 0, y = 0;
            PSMHost host = new PSMHost();
            host.SetScreenScale( 960, out x, out y );

            AloneGame game;

            // Width picks the size: for example 480 gives Small, 854 gives Medium, and 960 or more
            // gives Large.
            if ( x < 500 )
            {
                game = new AloneGame( x, y, EScreenSize.Small, false, true );
            }
            else
            {
                if ( x < 960 )
                {
                    game = new AloneGame( x, y, EScreenSize.Medium, false, true );
                }
                else
                {
                    game = new AloneGame( x, y, EScreenSize.Large, false, true );
                }
            }
            //Iniciamos el juego.
            host.StartGame( game );

            // Main loop
            while ( true )
            {
                // Events are checked before each host update on every pass.
                Sce.PlayStation.Core.Environment.SystemEvents.CheckEvents();
                host.Update();
            }
        }
    }
}
