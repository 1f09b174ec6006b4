/// <summary>
/// Login request carrying a social account id and token, per-platform device tokens, device and OS
/// details, profile fields, email and password, and a location as double longitude and latitude.
/// </summary>
public class UTB_LoginReqBO
{
    public int social_type;
    public string social_id;
    public string social_access_token;
    public string device_token_ios;
    public string device_token_and;
    public string unique_identifier;
    public int plateform_type;
    public string device_model;
    public string os_version;
    public int build_number;
    public string name;
    public string image_url;
    public int gender;
    public string email;
    public string password;
    public double longitude;
    public double latitude;	   
}
