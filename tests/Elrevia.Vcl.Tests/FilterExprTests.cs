using System;
using Elrevia.Vcl;
using Xunit;

namespace Elrevia.Vcl.Tests
{
    public class FilterExprTests
    {
        static MemDataSet Items()
        {
            MemDataSet Set = new MemDataSet();
            Set.FieldDefs.Add("Name", TFieldType.ftString, 10, false);
            Set.FieldDefs.Add("Count", TFieldType.ftInteger, 0, false);
            Set.Open();
            return Set;
        }

        static TFilterExpr Expr(TDataSet Set)
        {
            byte[] Map = new byte[52];
            for (int I = 0; I < Map.Length; I++)
                Map[I] = (byte) I;
            return new TFilterExpr(Set, default(TFilterOptions), default(TParserOptions), "", null, Map);
        }

        static int Word(byte[] Blob, int Pos) { return BitConverter.ToUInt16(Blob, Pos); }

        // A node at node-area offset N: class and operator (4 bytes each) at 10 + N, then its 2-byte operands.
        static int NodeClass(byte[] Blob, int Node) { return BitConverter.ToInt32(Blob, 10 + Node); }
        static int NodeOp(byte[] Blob, int Node) { return BitConverter.ToInt32(Blob, 14 + Node); }
        static int Operand(byte[] Blob, int Node, int Index) { return Word(Blob, 18 + Node + 2 * Index); }

        [Fact]
        public void NameEqualsAAndCountAboveTwoIsEncodedAsOneAndOfTwoComparisons()
        {
            MemDataSet Set = Items();
            TFilterExpr Filter = Expr(Set);
            TExprNode Root = Filter.NewNode(TExprNodeKind.enOperator, TCANOperator.coAND, null,
                Filter.NewCompareNode(Set.FieldByName("Name"), TCANOperator.coEQ, "A"),
                Filter.NewCompareNode(Set.FieldByName("Count"), TCANOperator.coGT, 2));

            byte[] Blob = Filter.GetFilterData(Root);

            Assert.Equal(2, Word(Blob, 0));
            Assert.Equal(Blob.Length, Word(Blob, 2));
            int DataStart = Word(Blob, 8);
            Assert.Equal((int) NODEClass.nodeBINARY, NodeClass(Blob, 0));
            Assert.Equal((int) TCANOperator.coAND, NodeOp(Blob, 0));

            int NameTest = Operand(Blob, 0, 0);
            Assert.Equal((int) TCANOperator.coEQ, NodeOp(Blob, NameTest));
            int NameField = Operand(Blob, NameTest, 0);
            Assert.Equal((int) NODEClass.nodeFIELD, NodeClass(Blob, NameField));
            Assert.Equal(Set.FieldByName("Name").FieldNo, Operand(Blob, NameField, 0));
            int NameConst = Operand(Blob, NameTest, 1);
            Assert.Equal((int) NODEClass.nodeCONST, NodeClass(Blob, NameConst));
            Assert.Equal((int) TFieldType.ftString, Operand(Blob, NameConst, 0));
            Assert.Equal((byte) 'A', Blob[DataStart + Operand(Blob, NameConst, 2)]);

            int CountTest = Operand(Blob, 0, 1);
            Assert.Equal((int) TCANOperator.coGT, NodeOp(Blob, CountTest));
            int CountConst = Operand(Blob, CountTest, 1);
            Assert.Equal((int) TFieldType.ftInteger, Operand(Blob, CountConst, 0));
            Assert.Equal(2, BitConverter.ToInt32(Blob, DataStart + Operand(Blob, CountConst, 2)));
        }

        [Fact]
        public void FilterOnAFieldTheDataSetLacksIsRefused()
        {
            MemDataSet Set = Items();
            TFilterExpr Filter = Expr(Set);

            EDatabaseError Error = Assert.Throws<EDatabaseError>(() => Filter.NewNode(TExprNodeKind.enField, TCANOperator.coNOTDEFINED, "Price", null, null));
            Assert.Contains("Field 'Price' not found", Error.Message);
        }
    }
}
