// Stand-in for VoxelBusters Native Plugins: the phone's address book, read from a text file.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public class AddressBook
    {
        public delegate void ReadContactsCompletion(eABAuthorizationStatus authStatus, AddressBookContact[] contactsList);

        /// <summary>
        /// The contacts are the lines of the file named by env GAME_CONTACTS_FILE: "FirstName LastName phone[,phone]"
        /// (no file: no contacts). With env GAME_CONTACTS_DENIED=1 the user refuses access: DENIED and no contacts.
        /// </summary>
        public void ReadContacts(ReadContactsCompletion onCompletion)
        {
            if (Environment.GetEnvironmentVariable("GAME_CONTACTS_DENIED") == "1")
            {
                NPBinding.Answer(() => onCompletion(eABAuthorizationStatus.DENIED, new AddressBookContact[0]));
                return;
            }
            List<AddressBookContact> contacts = new List<AddressBookContact>();
            string file = Environment.GetEnvironmentVariable("GAME_CONTACTS_FILE");
            if (!string.IsNullOrEmpty(file) && File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length < 2)
                        continue;
                    string last = parts.Length > 2 ? parts[1] : "";
                    contacts.Add(new AddressBookContact(parts[0], last, new List<string>(parts[parts.Length - 1].Split(','))));
                }
            }
            else if (!string.IsNullOrEmpty(file))
            {
                Debug.LogWarning("[AddressBook] no contacts file " + file);
            }
            NPBinding.Answer(() => onCompletion(eABAuthorizationStatus.AUTHORIZED, contacts.ToArray()));
        }
    }
}
