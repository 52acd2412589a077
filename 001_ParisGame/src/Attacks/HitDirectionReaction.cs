/*
 * Rules for picking the direction of a hit reaction: from facing, a pivot, displacement, or a
 * fixed side.
 */
namespace Paris.Game.Attacks
{
    public enum HitDirectionReaction
    {
        FacingDir = 0,
        InvFacingDir = 1,
        RelativeToPivot = 2,
        DisplacementDirection = 3,
        VictimBackwards = 4,
        AlwaysLeft = 5,
        AlwaysRight = 6
    }
}
