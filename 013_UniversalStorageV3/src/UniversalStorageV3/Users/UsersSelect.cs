/*
 * Class holding no state, with only an empty public constructor.
 */
using System.Windows.Controls;

namespace UniversalStorageV3.Users
{
	public class UsersSelect
	{
	    public UsersSelect()
        {
        }
	}
}
