/*
 * An enemy type that extends Enemy with one public flag, _isRolledUp, and a parameterless
 * constructor that adds no setup beyond what Enemy does.
 */
using System.ComponentModel.DataAnnotations;
using Paris.Engine;
using Paris.Engine.Physic;
using Paris.Engine.Audio;
using Paris.Engine.Helper;
using Paris.Engine.Context;
using Paris.Engine.Scene;
using Paris.Game.Camera;
using Paris.Game.Combat;
using Paris.Game.Damage;
using Paris.Game.System;
using Paris.Game.System.Components;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Paris.Game.Actor;

public class Armadillo : Enemy
{
    public bool _isRolledUp;

    public Armadillo()
    {
    }
}
