/// <summary>The JSON body of the game server's Account/Register.</summary>
public class ServerUser
{
    public string UserName;
    public string Password;
    public string Version;

    public ServerUser(string userName, string password, string version)
    {
        UserName = userName;
        Password = password;
        Version = version;
    }
}
