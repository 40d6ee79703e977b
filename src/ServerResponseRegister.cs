/// <summary>The game server's answer to Account/Register.</summary>
public class ServerResponseRegister
{
    public string Message;
    public string UserToken;
}
