// Stand-in for the game engine: which machine controls an object. Here every object is this machine's
// own (Role Authority) and has no remote copy (RemoteRole None).
namespace Paris.Engine
{
    public enum NetworkRole
    {
        None,
        Authority,
        ParisAuthority = Authority,
        Server,
        Client,
        RemoteControlled
    }
}
