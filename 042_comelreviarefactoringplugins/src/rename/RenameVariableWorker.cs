using System;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.util.preview;
using com.elrevia.refactoring.plugins.util.sci;
using SetSupport = com.elrevia.refactoring.plugins.util.SupportClass.SetSupport;
using TreeSetSupport = com.elrevia.refactoring.plugins.util.SupportClass.TreeSetSupport;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.ui;

namespace com.elrevia.refactoring.plugins.rename {
/// Implements <code>RenameWorkerBase</code> to work with parameters and local variables.
/// warning
///            file with compilation errors could be accepted if it has compilation error into range
///            of renaming local variable.
///             
internal class RenameVariableWorker : RenameWorkerBase {
      /// A set of all names of variable normally contains in refactored scope.
      /// 
      private SetSupport myUsedNames;

      /// <summary>
      /// The cast assumes the base class was handed a SciVariable (local or parameter); any other
      /// element kind throws InvalidCastException here.
      /// </summary>
      protected internal virtual SciVariable VariableToRename {
				get { return ((SciVariable) ElementToRename); }
			}


      public override string ElementToRenameKindString {
				get {
					// Only the parameter check picks the wording; every other element, including
					// locals, is reported as a variable.
					var resName = RenameParameters.ElementToRename is SciParameter ? "rename.element.kind.parameter" : "rename.element.kind.variable";

					return I18n.getInstance().loadString(resName);
				}
			}


      // variable could be local variable<br>
      // parameter could be method parameter.
      
      internal RenameVariableWorker(RenameParameters parameters) : base(parameters) {
      }

      
      /// For method can create preview, that shows how reference to
      /// method will look after renaming.
      /// 
      /// 
      public override bool canPreview() {
        // Always false, so no reference preview is built for variables, whatever the base class
        // offers.
        return false;
      }

      
      /// Check that element two rename can change its name into
      /// particular value.
      /// 
      /// true if this element can have new name
      /// no need to thrown an exception. Check will be performed via
      /// <code>canSetNewName()</code> call or by calling
      /// <code>ErrorReport.report()</code>. Generally, if something
      /// went wrong a good way is to report a problem and continue execution
      /// of the program.
      /// 
      protected internal override bool canSetNewName() {
        // The identifier check runs before the scope scan, so an invalid name is rejected without
        // walking any code blocks.
        var newName = RenameParameters.NewName;

        if (!Project.GetLanguageHelper().IsValidIdentifier(newName)) {
          return false;
        }
        // Names are collected lazily on the first call and cached in myUsedNames, so later name
        // changes reuse the same set.
        if (myUsedNames == null) {
          fillNames();
        }
        // The comparison is exact on the new name; a name equal to one already visible in the
        // scope is refused as a clash.
        return !myUsedNames.Contains(newName);
      }


      /// Collects the names already used in the scope of the variable.
      /// 
      private void fillNames() {
        // The collector is given the variable itself so it can leave out references to that
        // variable when gathering names.
        var collector = new NamesCollector(VariableToRename);

        collector.collect();
        myUsedNames = collector.UsedNames;
      }


      // NamesCollector keeps set of names that are already defined in the scope of variable 
      // or enclosing it.
      // @param myVar class instance is collecting unfiltered <code>SciVariable</code>s names 
      // that are used in some scopes enclosing the scope defined by the variable:
      // <PRE>
      // {
      // int x;&lt;-myVar
      // {
      // double x;&lt;-myCollectingVar
      // {
      // int y;&lt;-myCollectingVar
      // {
      // string x;&lt;-myCollectingVar
      // }
      // }
      // }
      // }
      // </PRE>

      
      /// This method is used to add to preview correct renaming info for
      /// element that user choose to refactor.
      /// 
      /// 
      /// Tree builder that we should call
      /// to add info about element
      /// that is refactoring.
      /// 
      protected internal override void addRenamingElementPreviewNode(PreviewTreeBuilder builder) {
        // False is passed to addNode for the renamed element; its meaning is defined by
        // PreviewTreeBuilder.
        builder.addNode(RenameParameters.ElementToRename, false);
      }

      
      /// Create ReferenceSearcher object to find references of element to be renamed
      /// found references. By default returns ReferenceSearcher with progress indicator
      /// used for all file that have name <b>SOURCE</b> and references denote to
      /// expressions. This method should be overriden to provide another behavior
      /// of references searching. (For example it may return ReferenceSearcher
      /// checking not exactly file with name <b>SOURCE</b>).
      /// 
      /// 
      /// a search request to be fullfilled
      /// 
      protected internal override com.elrevia.refactoring.plugins.searcher.references.ReferenceSearcher createSearcher() {
        // A dummy progress indicator is used, so reference searches for variables report no
        // progress to the UI.
        return new com.elrevia.refactoring.plugins.searcher.references.ReferenceSearcher(UiUtils.DummyProgressIndicator);
      }

      /// <summary>
      /// Gathers every name visible where the variable lives: its own block, enclosing blocks up to
      /// the owner, and owner parameters.
      /// </summary>
      private class NamesCollector {
        private SciVariable myVar;

        /// <summary>
        /// A tree set keeps each name once, so duplicate declarations in different scopes add
        /// nothing extra.
        /// </summary>
        private SetSupport usedNames = new TreeSetSupport();

        internal NamesCollector(SciVariable myVar) {
          this.myVar = myVar;
        }

        
        /// Collect names of all variables that can be referred in range local to particular
        /// variable.
        /// For parameters collect params of owner method and variables in the method body.
        /// If parameter is parameter of catch clause process parameter and code block of 
        /// catch clause to find all names that can be used in it. Then proceed with owner 
        /// of catch clause (parent try...throw block).
        /// For local variables collect other variables that are:
        /// <li>all from its "own" code block (from {)
        /// <li>declared into owner(for cycles)
        /// <li>from all code blocks located left to those already processed
        /// (processed here for "outer" code blocks).
        /// 
        internal void  collect() {
          // Parameters are scoped by their owner: a catch clause or a function.
          if (myVar is SciParameter) {
            var owner = ((SciParameter) myVar).Owner;

            // A catch parameter sees its own block plus whatever was declared before the try
            // statement in the enclosing blocks.
            if (owner is SciCatchBlockStatement) {
              processOwnCodeBlock(((SciCatchBlockStatement) owner).CodeBlock, null);

              var cont = owner.ContainingScope;
              
              if (cont is SciCodeBlock) {
                // Scanning stops at the owning statement, so names declared after the catch in the
                // outer block are not collected.
                processOuterCodeBlock((SciCodeBlock) cont, (SciStatement) owner);
              }
            }
            else if (owner is SciFunction) {
              // A function parameter sees the whole body, so the body is scanned in depth from the
              // first statement.
              processOwnCodeBlock(((SciFunction) owner).Body, null);
            }
          }
          else {
            var containing = myVar.ContainingScope;

            if (containing is SciCodeBlock) {
              var cb = (SciCodeBlock) containing;

              // Passing myVar makes statements before its declaration count only their own
              // declarations, and statements after it be scanned deeply.
              processOwnCodeBlock(cb, myVar); // collect own code block
              
              var parent = cb.Owner;
              if (parent is SciStatement) {
                var par = (SciStatement) parent;
                var parentBlock = par.ContainingBlock;
                
                // Only the enclosing blocks before the owning statement are scanned, since later
                // siblings cannot collide with this scope.
                processOuterCodeBlock(parentBlock, par); // go forward, collecting all names already defined
              }
            }
            else {
              // this case: statement-method-class-namespace
              if (containing is SciStatement) {
                // process digged into statements until method is found 
                // (possibly declared into some scope for loop)
                processStatementDeep((SciStatement) containing);

                // the enclosing blocks and the owner parameters are visible from the statement too
                var stmtBlock = ((SciStatement) containing).ContainingBlock;
                if (stmtBlock != null) {
                  processOuterCodeBlock(stmtBlock, (SciStatement) containing);
                }
              }
            }
          }
        }


        /// Return set of names that are used.
        /// 
        /// 
        /// set of names used at particular scope
        /// 
        public virtual SetSupport UsedNames {
				get { return usedNames; }
			}

        /// Find and process all variables that could be used with the form
        /// { ... var ...} or { ... var ... cl ... } in some enclosing scope
        /// (method declaration, another for loop and so on).
        /// 
        /// block statement that should be analyzed for variables used
        /// 
        /// a variable that conflict with processed ones (if processing
        /// should be stopped when this variable is reached)
        /// 
        public virtual void  processOwnCodeBlock(SciCodeBlock cb, SciVariable var) {
          // A null block, such as an abstract function with no body, adds no names.
          if (cb == null) {
            return ; // nothing to analyze
          }
          
          // With no variable given every statement is scanned deeply; otherwise deep scanning
          // starts just after var's declaration.
          bool found = (var == null); // what to do with our scope and what to do with our siblings
          
          for (var en = cb.Statements.GetEnumerator(); en.MoveNext();) {
            var stmt = (SciStatement) en.Current;

            if (found) {
            	processStatementDeep(stmt);
            }
            else {
            	// Before var is reached only top-level declarations are recorded, since nested
            	// names there cannot be seen from var's scope.
            	processStatementPlain(stmt);

            	// if checker has not been stopped in previous operation and 
            	// we have var(iable) set (we are not searching for all variables in 
            	// searched scope) and current statement is declaration statement
            	if (var != null && stmt is SciDeclarationStatement) {
            		// The declaration holding var is itself handled plainly, so its sibling names
            		// are recorded and deep scanning begins with the next statement.
            		foreach (SciElement elem in ((SciDeclarationStatement) stmt).Elements)
                if (elem == var) {
                		found = true;
                	}
            	}
            }
          }
          
          // Owner names (function parameters, catch parameter, loop initializer) are visible in
          // the block, so they are added too.
          processOwner(cb);
        }

        public virtual void  processOuterCodeBlock(SciCodeBlock cb, SciStatement whereToStop) {
          System.Collections.IEnumerator en = cb.Statements.GetEnumerator();
          
          while (en.MoveNext()) {
            SciStatement stmt = (SciStatement) en.Current;

            // Reference comparison; statements from whereToStop onward are skipped.
            if (stmt == whereToStop) 
            	break;

            processStatementPlain(stmt);
          }
          
          processOwner(cb);
          
          // Recursion climbs only while each block is owned by a statement inside another block;
          // it stops at a function body or similar.
          if (cb.ContainingScope is SciCodeBlock && cb.Owner is SciStatement) {
          	processOuterCodeBlock((SciCodeBlock) cb.ContainingScope, (SciStatement) cb.Owner);
          }
        }

        /// Process declaration for its variable to be included.
        /// 
        /// processed declaration ? an object fo <code>SciDeclarationStatement</code>
        /// 
        private void  processDeclaration(SciDeclarationStatement ds) {
          for (var en = ds.Elements.GetEnumerator(); en.MoveNext(); ) {
            var cur = ((SciElement) en.Current);

            // Every declared element name is added, including ones declared in the same statement
            // as the variable being renamed.
            usedNames.Add(cur.Name);
          }
        }

        
        /// Find and process owner of code block.
        /// 
        /// 
        /// analyzed block statement
        /// 
        private void  processOwner(SciCodeBlock blk) {
          var owner = blk.Owner;

          if (owner is SciFunction) {
            var en = ((SciFunction) owner).ParameterList.Parameters.GetEnumerator();

            while (en.MoveNext()) {
              var current = (SciParameter) en.Current;

              usedNames.Add(current.Name);
            }

            // A function owner is final; its parameters are the last names added at this level.
            return;
          }

          if (owner is SciCatchBlockStatement) {
            // A catch owner contributes only its single parameter.
            usedNames.Add(((SciCatchBlockStatement) owner).Parameter.Name);
            return;
	        }

          if (owner is SciLoopStatement) {
            var initialization = ((SciLoopStatement) owner).Initialization;

            // A loop without an initializer, such as a while loop, adds nothing here.
            if (initialization != null) {
              processStatementPlain(initialization);
            }
          }
        }


        /// Processes a declaration. Look for declaration of
        /// variables and add its name to collector.
        /// Works properly for:
        /// <UL>
        ///  <LI> compound statement</LI>
        ///  <LI>method / function declaration statement</LI>
        ///  <LI>catch block statement</LI>
        ///  <LI>loops statements</LI>
        /// </UL>
        /// 
        /// 
        /// processed statement
        /// 
        private void  processStatementPlain(SciStatement stmt) {
          // Non-declaration statements add nothing in plain mode.
          if (stmt is SciDeclarationStatement) {
            processDeclaration((SciDeclarationStatement) stmt);
          }
        }

        /// Processes a statement (declaration or expression). Look for declaration of
        /// variables and add its name to collector.
        /// 
        /// 
        /// statement tree that should be checked
        /// 
        private void  processStatementDeep(SciStatement stmt) {
          processStatementPlain(stmt);

          // The visitor picks up declarations nested anywhere inside the statement, together with
          // names referenced there.
          SequentialVisitor visitor = new CollectorsVisitor(this);

          try {
            visitor.processStatement(stmt);
          }
          catch (SequentialVisitor.StopException) {
            // do nothing: it is the way we use to stop visitor
          }
        }

        private class CollectorsVisitor : SequentialVisitor
        {
	        private RenameVariableWorker.NamesCollector enclosingInstance;

	        public CollectorsVisitor(RenameVariableWorker.NamesCollector enclosingInstance)
	        {
		        this.enclosingInstance = enclosingInstance;
	        }


	        // note, that SequentialVisitor ignore variables that has declarations that 
            // are actually handled via <code>processDeclarations</code> method
            public override void processConceptVar(SciVariable var) {
              // Each variable reached by the visitor adds its name before normal traversal goes
              // on.
              enclosingInstance.usedNames.Add(var.Name);
              base.processConceptVar(var);
            }

            
            /// Process referecne expressions to add last names ("c" in "a.b.c") referenced
            /// to names list.
            /// 
            public override void visitExpression(SciExpression expr) {
              if (expr is SciReferenceExpression) {
                var parent = expr.Parent;

                // References whose parent is a TIP_CONSTEXPR expression are skipped; all other
                // references count as used names.
                if (parent == null || parent.Kind != SciExpressionKind.TIP_CONSTEXPR) {
                  var refer = (SciReferenceExpression) expr;
                  var refered = refer.ReferencedElement;
                  
                  // References to the renamed variable itself are left out, so renaming to the
                  // current name is not blocked by its own uses.
                  if (!enclosingInstance.myVar.Equals(refered)) { // self-exclude
                    enclosingInstance.usedNames.Add(refer.ReferenceText);
                  }
                }
              }
            }
        }
      }
    }
}
