// Stand-in for VoxelBusters Native Plugins: one contact of the phone's address book.
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
    public class AddressBookContact
    {
        public string FirstName { get; protected set; }
        public string LastName { get; protected set; }
        public List<string> PhoneNumberList { get; protected set; }

        public AddressBookContact() { }

        public AddressBookContact(string firstName, string lastName, List<string> phoneNumbers)
        {
            FirstName = firstName;
            LastName = lastName;
            PhoneNumberList = phoneNumbers;
        }
    }
}
