/*
 * Holds named request parameters in a dictionary created empty by the constructor.
 */
using System.Collections.Generic;

public class UTB_Request
{
    public Dictionary<string, object> call_params;


    public UTB_Request()
    {
        call_params = new Dictionary<string, object>();
    }

}
