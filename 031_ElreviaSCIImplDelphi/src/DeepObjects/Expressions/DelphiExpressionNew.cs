/*
 * Represents creation expressions in two forms chosen by the constructor. Array creation keeps an
 * element type and parameter node and exposes no operands. Class creation exposes a single
 * synthesized constructor call. That call is built on first read: a member access is created from
 * the access, type and constructor-name nodes, wrapped in a function call over the parameter node,
 * and then cached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.SCI;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Delphi.DeepObjects.Factories;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects.Expressions
{
	class DelphiExpressionNew : DelphiExpressionBase, SciNewExpression
	{
        public DelphiExpressionNew(IDelphiNode node, ExpressionCreationContext context,IDelphiSymType arrayElementType,IDelphiNode paramNode)
            : base(node, context)
        {
            this.arrayElementType = arrayElementType;
            this.paramNode = paramNode;
            this.isArray = true;
            this._kind = SciExpressionKind.ArrayCreationExp;
        }

        public DelphiExpressionNew(IDelphiNode node, ExpressionCreationContext context, IDelphiNode accessNode,
            IDelphiNode typeNode, IDelphiNode ctorNode, IDelphiNode paramNode): base(node, context)
		{
            this.typeNode = typeNode;
            this.accessNode = accessNode;
            this.paramNode = paramNode;
            this.ctorNameNode = ctorNode;
            this._kind = SciExpressionKind.ClassCreationExp;
        }

        bool SciNewExpression.IsArray()
        {
            return isArray;
        }

        protected override IEnumerable GetOperands
        {
            get
            {
                try
                {
                    ArrayList operands = new ArrayList();
                    // Array creation reports no operands, so its element type and parameter node
                    // are not exposed through Operands.
                    if(AsSciNewExpression.IsArray())
                    {
                        return StubEmptyEnumerable.Instance;
                    }
                    if(this.ctorCallExpression == null)
                    {
                        SciExpression ctorExpression = null;
                        ctorExpression = (SciExpression)Factories.DelphiExpressionFactory.Instance.CreateMemberAccessExpression(accessNode,
                            typeNode, ctorNameNode,"", new ExpressionCreationContext(this));
                        // If the member access cannot be built, nothing is cached and the operand
                        // list comes back empty. The build is retried on the next read.
                        if(ctorExpression != null)
                        {
                            // The call's context is built from this creation expression, whose
                            // kind ClassCreationExp is what the call's constructor check looks for
                            // in its parent. The member access is then given a context built from
                            // the call.
                            this.ctorCallExpression = (SciExpression)Factories.DelphiExpressionFactory.Instance.CreateFunctionCallExpression(MyNode, ctorExpression, paramNode, new ExpressionCreationContext(this));
                            ((DelphiExpressionBase)ctorExpression).SetContext(new ExpressionCreationContext(ctorCallExpression));
                        }
                    }
                    if(this.ctorCallExpression != null)
                    {
                        operands.Add(this.ctorCallExpression);
                    }
                    return operands;
                }
                catch(Exception)
                {
                    return StubEmptyEnumerable.Instance;
                }
            }
        }

        private SciNewExpression AsSciNewExpression
        {
            get
            {
                return this;
            }
        }

        private bool isArray = false;
        private IDelphiSymType arrayElementType;
        private IDelphiNode typeNode;
        private IDelphiNode ctorNameNode;
        private IDelphiNode accessNode;
        private IDelphiNode paramNode;
        private SciExpression ctorCallExpression;
	}
}
