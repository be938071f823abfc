using System;
using System.Collections.Generic;
using Elrevia.Vcl;
using Xunit;

namespace Elrevia.Vcl.Tests
{
    public class DataSetTests
    {
        static MemDataSet OpenItems(params object[] Rows)
        {
            MemDataSet Set = new MemDataSet();
            Set.FieldDefs.Add("Name", TFieldType.ftString, 10, false);
            Set.FieldDefs.Add("Count", TFieldType.ftInteger, 0, false);
            Set.Open();
            for (int I = 0; I < Rows.Length; I += 2)
            {
                Set.Append();
                Set.FieldByName("Name").AsString = (string) Rows[I];
                Set.FieldByName("Count").AsInteger = (int) Rows[I + 1];
                Set.Post();
            }
            return Set;
        }

        [Fact]
        public void FieldsAreMadeFromTheirDefinitionsFilledAndReadBack()
        {
            MemDataSet Set = OpenItems("A", 3, "B", 1);

            Assert.IsType<TStringField>(Set.FieldByName("Name"));
            Assert.IsType<TIntegerField>(Set.FieldByName("Count"));
            Assert.Equal(2, Set.RecordCount);
            Set.First();
            Assert.Equal("A", Set.FieldByName("Name").AsString);
            Assert.Equal(3, Set.FieldByName("Count").AsInteger);
            Assert.Equal(3.0, Set.FieldByName("Count").AsFloat);
            Set.Next();
            Assert.Equal("B", Set.FieldByName("Name").AsString);
            Assert.Equal(1, ((TIntegerField) Set.FieldByName("Count")).Value);
            Set.Next();
            Assert.True(Set.Eof);
        }

        [Fact]
        public void EmptiedFieldReadsAsNull()
        {
            MemDataSet Set = OpenItems("A", 3);
            Set.Edit();
            Set.FieldByName("Count").AsString = "";
            Set.Post();

            Assert.True(Set.FieldByName("Count").IsNull);
            Assert.Equal(DBNull.Value, Set.FieldByName("Count").Value);
        }

        [Fact]
        public void ValueOfTheWrongTypeIsRefused()
        {
            MemDataSet Set = OpenItems("A", 3);
            Set.Edit();

            EDatabaseError NotANumber = Assert.Throws<EDatabaseError>(() => Set.FieldByName("Count").AsString = "abc");
            Assert.Contains("'abc' is not a valid integer value for field 'Count'", NotANumber.Message);
            EDatabaseError NoSuchType = Assert.Throws<EDatabaseError>(() => Set.FieldByName("Count").AsBoolean = true);
            Assert.Contains("Cannot access field 'Count' as type Boolean", NoSuchType.Message);
            Set.Cancel();
            Assert.Equal(3, Set.FieldByName("Count").AsInteger);
        }

        [Fact]
        public void ValueOutsideTheFieldsRangeIsRefused()
        {
            MemDataSet Set = OpenItems("A", 3);
            TIntegerField Count = (TIntegerField) Set.FieldByName("Count");
            Count.MaxValue = 10;
            Set.Edit();

            Assert.Throws<EDatabaseError>(() => Count.AsInteger = 11);
            Count.AsInteger = 10;
            Assert.Equal(10, Count.AsInteger);
        }

        [Fact]
        public void WordAbove32767ReadsBackUnsigned()
        {
            MemDataSet Set = new MemDataSet();
            Set.FieldDefs.Add("Port", TFieldType.ftWord, 0, false);
            Set.Open();
            Set.Append();
            Set.FieldByName("Port").AsInteger = 40000;
            Set.Post();

            Assert.Equal(40000, Set.FieldByName("Port").AsInteger);
        }

        [Fact]
        public void LongWordRefusesALargeIntAboveItsRange()
        {
            MemDataSet Set = new MemDataSet();
            Set.FieldDefs.Add("Size", TFieldType.ftLongWord, 0, false);
            Set.Open();
            Set.Append();

            Assert.Throws<EDatabaseError>(() => Set.FieldByName("Size").AsLargeInt = 4294967301L);
        }

        class ScrollLink : TDataLink
        {
            public readonly List<int> Scrolls = new List<int>();

            protected override void DataSetScrolled(int Distance)
            {
                Scrolls.Add(Distance);
                base.DataSetScrolled(Distance);
            }
        }

        [Fact]
        public void DataLinkIsToldWhenTheDataSetScrolls()
        {
            MemDataSet Set = OpenItems("A", 3, "B", 1, "C", 5);
            Set.First();
            TDataSource Source = new TDataSource(null);
            Source.DataSet = Set;
            ScrollLink Link = new ScrollLink();
            Link.DataSource = Source;

            Assert.True(Link.Active);
            Set.Next();
            Set.Next();

            Assert.Equal(new[] { 1, 1 }, Link.Scrolls);
            Assert.Equal("C", Set.FieldByName("Name").AsString);
            Set.Close();
            Assert.False(Link.Active);
        }
    }
}
