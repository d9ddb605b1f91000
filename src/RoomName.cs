/*
 * Packs a room's display name and password into a JSON string that serves as the Photon room name,
 * and unpacks such strings back into the two fields.
 */
using JsonCore;

public class RoomName
{
    public string name;
    public string password;

    public RoomName(string name, string password)
    {
        this.name = name;
        this.password = password;
    }

    /// <summary>
    /// Parses a Photon room name, so it expects the JSON that GetRoonJson produces.
    /// </summary>
    public RoomName(string json)
    {
        RoomName roomName = JsonController.JsonStringToClass<RoomName>(json);
        this.name = roomName.name;
        this.password = roomName.password;
    }

    public string GetRoonJson()
    {
        return JsonController.ClassToJsonString(this);
    }

    public void SetRoonJson(string json)
    {
        RoomName roomName = JsonController.JsonStringToClass<RoomName>(json);
        this.name = roomName.name;
        this.password = roomName.password;
    }
}
