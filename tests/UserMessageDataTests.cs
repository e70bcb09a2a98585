/*
 * Tests equality, ordering, copying and hashing of UserData, and of MessageData, which compares
 * its issuer, receiver and receiving machine.
 */
using System;
using System.Collections.Generic;
using Utils.Data;
using Xunit;

namespace Utils.Tests
{
    public class UserMessageDataTests
    {
        [Fact]
        public void UsersEqualByNameAndSidAndOrderByName()
        {
            var anna = new UserData { UserName = "anna", SID = "S-1" };
            var annaOtherSid = new UserData { UserName = "anna", SID = "S-2" };
            var bert = new UserData { UserName = "bert", SID = "S-1" };

            // Counter plays no part in equality.
            Assert.True(anna.Equals(new UserData { UserName = "anna", SID = "S-1", Counter = 5 }));
            Assert.False(anna.Equals(annaOtherSid));
            // Equals needs both the name and the SID to match, but CompareTo looks at the name
            // only, so unequal users can still compare as 0.
            Assert.Equal(0, anna.CompareTo(annaOtherSid));
            Assert.True(anna.CompareTo(bert) < 0);
        }

        [Fact]
        public void UserCopyKeepsFullNameAndLastTick()
        {
            var user = new UserData { UserName = "anna", SID = "S-1", FullName = "Anna A.", LastTickTime = new DateTime(2020, 1, 2) };
            // The copy constructor gives an equal user that also keeps FullName and LastTickTime.
            var copy = new UserData(user);

            Assert.Equal(user, copy);
            Assert.Equal("Anna A.", copy.FullName);
            Assert.Equal(new DateTime(2020, 1, 2), copy.LastTickTime);
        }

        [Fact]
        public void MessagesCompareIssuerReceiverAndMachine()
        {
            var first = new MessageData { Message = "hi" };
            var second = new MessageData { Message = "hi" };
            Assert.False(first.Equals(null));
            Assert.True(first.Equals(second));

            first.Issuer = new UserData { UserName = "anna" };
            // An issuer set on only one side makes the messages unequal, whichever of them Equals
            // is called on.
            Assert.False(first.Equals(second));
            Assert.False(second.Equals(first));

            second.Issuer = new UserData { UserName = "anna" };
            first.Receiver = new UserData { UserName = "bert" };
            second.Receiver = new UserData { UserName = "bert" };
            // Receiving machines are compared as MachineData, by SysGUID, so two separate objects
            // holding "G" still match.
            first.ReceiverSystem = new MachineData { SysGUID = "G" };
            second.ReceiverSystem = new MachineData { SysGUID = "G" };
            Assert.True(first.Equals(second));

            second.ReceiverSystem = new MachineData { SysGUID = "H" };
            Assert.False(first.Equals(second));
        }

        [Fact]
        public void EqualMessagesLandOnceInAHashSet()
        {
            // Equal messages must also hash alike: the two separate instances collapse into a
            // single set entry.
            var set = new HashSet<MessageData> { new MessageData { Message = "hi" }, new MessageData { Message = "hi" } };
            Assert.Single(set);
        }
    }
}
