/*
 * Tests that CViewModelBase raises PropertyChanged for property names given as text or as an
 * expression, and when it sets WasChanged.
 */
using System.Collections.Generic;
using Utils.WPF;
using Xunit;

namespace Utils.Tests
{
    public class ViewModelBaseTests
    {
        /// <summary>
        /// Name raises the event through a lambda that names the property, and Age through a string
        /// literal.
        /// </summary>
        private class Person : CViewModelBase
        {
            private string m_strName;
            public string Name
            {
                get { return m_strName; }
                set { m_strName = value; OnPropertyChanged(() => Name); }
            }
            public int Age
            {
                set { OnPropertyChanged("Age"); }
            }
        }

        [Fact]
        public void PropertyChangedByNameAndExpressionIsTrackedOnlyWhenEnabled()
        {
            var person = new Person();
            var names = new List<string>();
            person.PropertyChanged += (s, e) => names.Add(e.PropertyName);

            person.Name = "anna";
            person.Age = 3;
            Assert.Equal(new[] { "Name", "Age" }, names);
            // Without change tracking, raising events leaves WasChanged false.
            Assert.False(person.WasChanged);

            person.EnableChangeTracking = true;
            person.Name = "bert";
            Assert.True(person.WasChanged);

            // Turning tracking off clears WasChanged, and later changes do not set it again.
            person.EnableChangeTracking = false;
            Assert.False(person.WasChanged);
            person.Age = 4;
            Assert.False(person.WasChanged);
        }
    }
}
