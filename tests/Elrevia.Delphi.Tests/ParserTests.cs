using System.Collections;
using Elrevia.Delphi;
using Elrevia.Studio.Delphi.STAPI;
using Xunit;

namespace Elrevia.Delphi.Tests
{
    /// <summary>The statement and expression rules of the parser the source model reads bodies with.</summary>
    public class ParserTests
    {
        static MethodNode Routine(string declarations, string body)
        {
            string text = "unit U;\ninterface\nimplementation\n" + declarations + "\nprocedure P(A: Integer);\n" + body + ";\nend.";
            IList directives;
            UnitNode unit = (UnitNode)new ProjectParseManager().GetCompileUnitNode("U.pas", text, out directives);
            foreach (Node n in unit.implementationSection.section)
                if (n is MethodNode && Node.NameOf(((MethodNode)n).name) == "P")
                    return (MethodNode)n;
            return null;
        }

        static Statement First(string body)
        {
            return Routine("var X, Y: Integer;", "begin\n" + body + "\nend").body.statements.statementList;
        }

        [Fact]
        public void StatementsAreReadIntoTheirNodes()
        {
            Statement list = First("if X > 0 then X := 1 else Y := 2;\n" +
                "for X := 10 downto 1 do P(X);\n" +
                "while X < 5 do begin X := X + 1; Break end;\n" +
                "repeat Dec(X) until X = 0;\n" +
                "case X of 1, 2: Y := 0; 3..5: ; else Exit end;\n" +
                "try P(1) finally P(2) end;\n" +
                "try raise E at Addr except on Ex: EError do P(3); else P(4) end;\n" +
                "with Y do P(Y);\n" +
                "10: goto 10");

            If i = (If)list;
            Assert.Equal(Node.Kind.GT, i.expression.kind);
            Assert.Equal(Node.Kind.Assign, ((Special)i.thenPart).expression.kind);
            Assert.NotNull(i.elsePart);
            For f = (For)i.next;
            Assert.Equal(For.ForKind.DownTo, f.forKind);
            Assert.Equal(Node.Kind.CastOrCall, ((Special)f.statement).expression.kind);
            While w = (While)f.next;
            Assert.Equal(Node.Kind.Compound, w.statement.kind);
            Repeat r = (Repeat)w.next;
            Assert.Equal(Node.Kind.EQ, r.expression.kind);
            CaseStatement c = (CaseStatement)r.next;
            Assert.Equal(2, c.caseSelectors.Count);
            Assert.Equal(2, ((CaseSelector)c.caseSelectors[0]).labels.Count);
            Assert.Equal(Node.Kind.SubRange, ((CaseSelector)c.caseSelectors[1]).labels[0].kind);
            Assert.Null(((CaseSelector)c.caseSelectors[1]).statement);
            Assert.NotNull(c.elseStatementList);
            Try tf = (Try)c.next;
            Assert.NotNull(tf.finallyStatements);
            Assert.Null(tf.exceptClause);
            Try te = (Try)tf.next;
            Assert.IsType<Raise>(((CompoundStatement)te.statements).statementList);
            OnStatement on = (OnStatement)te.exceptClause[0];
            Assert.Equal("Ex", Node.NameOf(on.declaration.name));
            Assert.Equal("EError", Node.NameOf(on.declaration.typeName));
            Assert.Equal(2, te.exceptClause.Count);
            With wi = (With)te.next;
            Labeled l = (Labeled)wi.next;
            Assert.IsType<Goto>(l.statement);
            Assert.Null(l.next);
        }

        [Fact]
        public void OperatorsBindByDelphiPrecedence()
        {
            Special s = (Special)First("X := -X + Y * 2 = 3 and not (Y <> X)");
            BinaryOp assign = (BinaryOp)s.expression;

            BinaryOp eq = (BinaryOp)assign.right;
            Assert.Equal(Node.Kind.EQ, eq.kind);
            BinaryOp add = (BinaryOp)eq.left;
            Assert.Equal(Node.Kind.Add, add.kind);
            Assert.Equal(Node.Kind.NegativeOf, add.left.kind);
            Assert.Equal(Node.Kind.Multiply, add.right.kind);
            BinaryOp and = (BinaryOp)eq.right;
            Assert.Equal(Node.Kind.And, and.kind);
            Assert.Equal(Node.Kind.Not, and.right.kind);
        }

        [Fact]
        public void AUsesEntryWithItsFileIsAUsesItemNotTheInOperator()
        {
            IList directives;
            UnitNode unit = (UnitNode)new ProjectParseManager().GetCompileUnitNode("U.pas",
                "unit U;\ninterface\nuses Shapes in 'Shapes.pas';\nimplementation\nprocedure P(A: Integer);\nbegin\nif A in [1, 2] then P(1);\nend;\nend.", out directives);
            BinaryOp entry = (BinaryOp)unit.interfaceSection.usesClause.usesList;
            Assert.Equal(Node.Kind.usesItem, entry.kind);
            Assert.Equal("Shapes", Node.NameOf(entry.left));

            Assert.Equal(Node.Kind.In, ((If)Routine("", "begin\nif A in [1, 2] then P(1)\nend").body.statements.statementList).expression.kind);
        }

        [Fact]
        public void SelectorsChainOnTheirFactor()
        {
            Special s = (Special)First("inherited Create(X).Items[Y]^.Z");
            BinaryOp inherited = (BinaryOp)s.expression;

            Assert.Equal(Node.Kind.Inherited, inherited.kind);
            BinaryOp dot = (BinaryOp)inherited.left;
            Assert.Equal(Node.Kind.Dot, dot.kind);
            Assert.Equal(Node.Kind.Deref, dot.left.kind);
            Assert.Equal(Node.Kind.Index, ((BinaryOp)dot.left).left.kind);
        }

        [Fact]
        public void LiteralsAreTyped()
        {
            BinaryOp assign = (BinaryOp)((Special)First("X := 'ab' + 'c' + 1.5")).expression;
            BinaryOp outer = (BinaryOp)assign.right;

            Assert.Equal("Extended", outer.right.type.Name);
            Assert.Equal("string", ((BinaryOp)outer.left).left.type.Name);
            Assert.Equal(TypeForm.Char, ((BinaryOp)outer.left).right.type.Form);
        }

        [Fact]
        public void BodyTheRulesCannotReadIsSkippedAndTheUnitStands()
        {
            MethodNode p = Routine("", "begin\n  X := := ;\nend");

            Assert.NotNull(p);
            Assert.NotNull(p.body.statements);
            Assert.Null(p.body.statements.statementList);
        }

        [Fact]
        public void NamesInABodyGetTheSymbolOfTheirDeclaration()
        {
            MethodNode p = Routine("var G: Integer;", "var L: Integer;\nbegin\n  L := A + G + Unknown\nend");
            BinaryOp assign = (BinaryOp)((Special)p.body.statements.statementList).expression;
            BinaryOp sum = (BinaryOp)assign.right;
            BinaryOp inner = (BinaryOp)sum.left;

            Assert.Equal(SymKind.Variable, assign.left.symbol.Kind);
            Assert.Equal("P", assign.left.symbol.Container.Name);
            Assert.Equal(SymKind.ValueParameter, inner.left.symbol.Kind);
            Assert.Equal(SymKind.Namespace, inner.right.symbol.Container.Kind);
            Assert.Null(sum.right.symbol.Container);
        }

        [Fact]
        public void AFieldTypedByAClassOfTheUnitCarriesThatClassSymbol()
        {
            string text = "unit U;\ninterface\ntype\n  TCircle = class\n  public\n    Neighbour: TShape;\n    Count: Integer;\n  end;\n" +
                "  TShape = class\n  end;\nimplementation\nend.";
            IList directives;
            UnitNode unit = (UnitNode)new ProjectParseManager().GetCompileUnitNode("U.pas", text, out directives);
            AggregateNode circle = null, shape = null;
            foreach (Node section in unit.interfaceSection.section)
                if (section is SectionNode)
                    foreach (Node n in ((SectionNode)section).nodes)
                        if (n is AggregateNode)
                            if (Node.NameOf(((AggregateNode)n).name) == "TCircle") circle = (AggregateNode)n; else shape = (AggregateNode)n;
            FieldNode neighbour = null, count = null;
            foreach (Node section in circle.members)
                if (section is NodeList)
                    foreach (Node n in (NodeList)section)
                        if (n is FieldNode)
                            if (Node.NameOf(((FieldNode)n).name) == "Neighbour") neighbour = (FieldNode)n; else count = (FieldNode)n;

            // declared after the field, the class still binds it, with the unit as its container
            Assert.Same(shape.name.symbol, neighbour.typeName.symbol);
            Assert.Equal(SymKind.Namespace, neighbour.typeName.symbol.Container.Kind);
            // a type the unit does not declare is the System unit's
            Assert.Equal("System", count.typeName.symbol.Container.Name);
        }
    }
}
