namespace FenraRen.Models
{
    /// <summary>The reply of send_un_pw_msg; the app reads nothing of it.</summary>
    public class list_of_data
    {
    }
}
