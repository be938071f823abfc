/*
 * Builds the flat byte image of a filter expression tree, which a dataset filter engine consumes.
 * Callers first build the tree with NewNode or NewCompareNode, which resolve fields against the
 * dataset and chain every node into FNodes so that Dispose can free them. GetFilterData then walks
 * the tree recursively through PutExprNode. The image has a 10-byte header, a node region and then
 * a data region for constants and names. Nodes are inserted at the end of the node region, pushing
 * the data region up, and data is appended at the very end, so offsets already handed out stay
 * valid.
 */
using Elrevia.Delphi;
using Elrevia.Delphi.Units;
using Elrevia.Vcl.Units;
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Elrevia.Vcl
{
	/// <summary>
	/// Converts a dataset filter expression into a binary field used by the filter engine to do the filtering.
	/// </summary>
	[Elrevia.Delphi.TUnitNameAttribute("Elrevia.Vcl.DBCommon")]
	public partial class TFilterExpr : System.IDisposable
	{
		/// <summary>
		/// Private 52-byte copy of the caller's field map. Indexed by a TFieldType's byte value, it
		/// gives the type code stored as operand 0 of every constant node.
		/// </summary>
		internal byte[] FFieldMap;

		/// <summary>
		/// Only foCaseInsensitive and foNoPartialCompare are read here, when a string comparison is
		/// encoded.
		/// </summary>
		internal TFilterOptions FOptions;

		/// <summary>
		/// The flags read here are poFieldNameGiven, poUseOrigNames, poAggregate and poFieldDepend;
		/// they steer field lookup and how field names are encoded.
		/// </summary>
		internal TParserOptions FParserOptions;

		/// <summary>
		/// Head of a singly linked list, newest first, threaded through FNext of every node created
		/// by NewNode; Dispose walks it to free each node and its argument list.
		/// </summary>
		internal TExprNode FNodes;

		/// <summary>
		/// Image being built: the header at bytes 0 to 9, the node region from byte 10 for
		/// FExprNodeSize bytes, then FExprDataSize bytes of data.
		/// </summary>
		internal byte[] FExprBuffer;

		/// <summary>
		/// Bytes in use in FExprBuffer, header included; after each GetExprData call it equals the
		/// array length.
		/// </summary>
		internal int FExprBufSize;

		/// <summary>
		/// Size of the node region; node offsets returned by PutNode count from byte 10.
		/// </summary>
		internal int FExprNodeSize;

		/// <summary>
		/// Size of the data region; offsets returned by PutData count from its start, which is byte
		/// 10 + FExprNodeSize.
		/// </summary>
		internal int FExprDataSize;

		/// <summary>
		/// Looked up for every field reference when poFieldNameGiven is set, whatever name the
		/// expression used.
		/// </summary>
		internal string FFieldName;

		/// <summary>
		/// Optional bit set that GetFieldByName marks for each field it resolves while
		/// poFieldDepend is set.
		/// </summary>
		internal TBits FDependentFields;

		/// <summary>
		/// Set at the end of Dispose so that later calls return at once.
		/// </summary>
		protected internal bool Disposed_;

		/// <summary>
		/// Copies all of Data into FExprBuffer starting at Pos and advances Pos by Data's length;
		/// null Data writes nothing and leaves Pos unchanged. The bytes must already be reserved,
		/// through GetExprData or an earlier PutNode.
		/// </summary>
		internal void WriteBufBytes([In, Out] ref int Pos, [In] byte[] Data)
		{
			int low = 0;
			int high = ((Data != null) ? Data.Length : 0) - 1;
			int index = low;
			if (high >= index)
			{
				high++;
				do
				{
					FExprBuffer[Pos + index] = Data[index];
					index++;
				}
				while (index != high);
			}
			Pos += ((Data != null) ? Data.Length : 0);
		}

		/// <summary>
		/// Accepts only data and internal-calc fields; any other field kind is reported with
		/// SExprBadField, formatted with the field's name.
		/// </summary>
		internal TField FieldFromNode(TExprNode Node)
		{
			TField fieldByName = GetFieldByName(Variants.VarToStr(Node.FData));
			switch (fieldByName.FieldKind)
			{
			case TFieldKind.fkData:
			case TFieldKind.fkInternalCalc:
				break;
			default:
			{
				string text = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Vcl.Units.DBConsts), "Elrevia.Vcl.DBConsts:SExprBadField");
				object[] args = new object[1];
				args[0] = fieldByName.FieldName;
				Db.DatabaseErrorFmt(text, args, null);
				break;
			}
			}
			return fieldByName;
		}

		/// <summary>
		/// Opens a gap of Size bytes at Pos and returns Pos. The array is reallocated at
		/// FExprBufSize + Size with the old contents copied, then the bytes from Pos to the old end
		/// move up by Size. Example: with 30 bytes in use, GetExprData(22, 12) grows the array to
		/// 42 and moves bytes 22..29 to 34..41. The gap is not cleared here, so the caller writes
		/// into it.
		/// </summary>
		internal int GetExprData(int Pos, int Size)
		{
			byte[] oldBuffer = FExprBuffer;
			int newSize = FExprBufSize + Size;
			int length = newSize;
			if (newSize < 0)
			{
				length = 0;
			}
			byte[] newBuffer = new byte[length];
			if (newSize > 0 && oldBuffer != null)
			{
				int copyCount;
				if ((copyCount = oldBuffer.Length) > newSize)
				{
					copyCount = newSize;
				}
				if (copyCount > 0)
				{
					Array.Copy(oldBuffer, newBuffer, copyCount);
				}
			}
			FExprBuffer = newBuffer;
			// The move runs from the top down so no byte is overwritten before it is moved. When
			// Pos equals the old size, as in PutData, the loop does not run and the gap is simply
			// the new tail.
			int index = FExprBufSize - 1;
			int i = Pos;
			if (i <= index)
			{
				i--;
				do
				{
					FExprBuffer[index + Size] = FExprBuffer[index];
					index--;
				}
				while (index != i);
			}
			FExprBufSize += Size;
			return Pos;
		}

		/// <summary>
		/// Converts Value to TBcd and normalizes it to precision 32 and scale Decimals (the
		/// constant node's FDataSize). It is then written as an 18-byte ftBCD constant.
		/// </summary>
		internal int PutConstBCD([In, Variant] object Value, int Decimals)
		{
			TBcd bcd = default(TBcd);
			bcd.__Initialize__();
			bcd = TBcd.op_Implicit(Value);
			bcd.ee();
			bcd = bcd.Normalize(32, (ushort)Decimals);
			bcd.ee();
			return PutConstNode(TFieldType.ftBCD, TBcd.ToBytes(bcd), 18);
		}

		/// <summary>
		/// Converts Value straight to TBcd, without the normalization that PutConstBCD applies, and
		/// writes it as an 18-byte constant tagged ftBCD.
		/// </summary>
		internal int PutConstFMTBCD([In, Variant] object Value, int Decimals)
		{
			return PutConstNode(TFieldType.ftBCD, TBcd.ToBytes(TBcd.op_Implicit(Value)), 18);
		}

		internal int PutConstBool([In, Variant] object Value)
		{
			// The Boolean is stored as the 2-byte short that the variant converts to.
			return PutConstNode(TFieldType.ftBoolean, BitConverter.GetBytes((short)VariantHelper.op_Implicit(Value)), 2);
		}

		internal int PutConstDate([In, Variant] object Value)
		{
			TDateTime dateTime = VariantHelper.op_Implicit(Value);
			// Only the Date part of the time stamp is kept, as a 4-byte integer.
			TTimeStamp tTimeStamp = SysUtils.DateTimeToTimeStamp(dateTime);
			return PutConstNode(TFieldType.ftDate, BitConverter.GetBytes(tTimeStamp.Date), 4);
		}

		internal int PutConstDateTime([In, Variant] object Value)
		{
			TDateTime dateTime = VariantHelper.op_Implicit(Value);
			// The date and time are stored as the 8-byte millisecond count from TimeStampToMSecs.
			long milliseconds = SysUtils.TimeStampToMSecs(SysUtils.DateTimeToTimeStamp(dateTime));
			return PutConstNode(TFieldType.ftDateTime, BitConverter.GetBytes(milliseconds), 8);
		}

		internal int PutConstSQLTimeStamp([In, Variant] object Value)
		{
			// SQL time stamps take the 16 bytes produced by TSQLTimeStamp.ToBytes.
			return PutConstNode(TFieldType.ftTimeStamp, TSQLTimeStamp.ToBytes(TSQLTimeStamp.op_Implicit(Value)), 16);
		}

		internal int PutConstSingle([In, Variant] object Value)
		{
			float value = VariantHelper.op_Implicit(Value);
			// Stored as a 4-byte single.
			return PutConstNode(TFieldType.ftSingle, BitConverter.GetBytes(value), 4);
		}

		internal int PutConstFloat([In, Variant] object Value)
		{
			// Stored as an 8-byte double; PutConstant also sends currency and extended constants
			// here.
			double value = VariantHelper.op_Implicit(Value);
			return PutConstNode(TFieldType.ftFloat, BitConverter.GetBytes(value), 8);
		}

		/// <summary>
		/// Smallint, word, shortint and byte values are range-checked and stored in 2 bytes; every
		/// other type reaching here is stored in 4 bytes with no range check. Example: ftWord with
		/// 70000 fails the 0..65535 check and reports SExprRangeError, while ftInteger with the
		/// same value is written as 4 bytes.
		/// </summary>
		internal int PutConstInt(TFieldType DataType, [In, Variant] object Value)
		{
			int value = VariantHelper.op_Implicit(Value);
			int size = 2;
			switch (DataType)
			{
			case TFieldType.ftSmallint:
				if (value < -32768 || value > 32767)
				{
					Db.DatabaseError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Vcl.Units.DBConsts), "Elrevia.Vcl.DBConsts:SExprRangeError"), null);
				}
				break;
			case TFieldType.ftWord:
				if (value < 0 || value > 65535)
				{
					Db.DatabaseError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Vcl.Units.DBConsts), "Elrevia.Vcl.DBConsts:SExprRangeError"), null);
				}
				break;
			case TFieldType.ftShortint:
				if (value < -128 || value > 127)
				{
					Db.DatabaseError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Vcl.Units.DBConsts), "Elrevia.Vcl.DBConsts:SExprRangeError"), null);
				}
				break;
			default:
				if (DataType == TFieldType.ftByte)
				{
					if (value < 0 || value > 255)
					{
						Db.DatabaseError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Vcl.Units.DBConsts), "Elrevia.Vcl.DBConsts:SExprRangeError"), null);
					}
				}
				else
				{
					size = 4;
				}
				break;
			}
			// GetBytes yields 4 bytes; when size is 2, PutData copies only the first two, which
			// hold the low-order half on a little-endian host.
			return PutConstNode(DataType, BitConverter.GetBytes(value), size);
		}

		internal int PutConstInt64(TFieldType DataType, [In, Variant] object Value)
		{
			long value = VariantHelper.op_Implicit(Value);
			// Stored as 8 bytes whatever DataType is passed.
			return PutConstNode(DataType, BitConverter.GetBytes(value), 8);
		}

		/// <summary>
		/// A constant node has three operands: the mapped type code, the byte size and the data
		/// offset. The node is placed before its data is appended; because data always goes at the
		/// end, the returned data offset stays valid.
		/// </summary>
		internal int PutConstNode(TFieldType DataType, [In] byte[] Data, int Size)
		{
			int nodeOffset = PutNode(NODEClass.nodeCONST, TCANOperator.coCONST2, 3);
			SetNodeOp(nodeOffset, 0, FFieldMap[(byte)DataType]);
			SetNodeOp(nodeOffset, 1, Size);
			SetNodeOp(nodeOffset, 2, PutData(Data, Size));
			return nodeOffset;
		}

		internal int PutConstStr([In] string Value)
		{
			string value;
			// Strings of 256 or more characters are passed through __n96faef23f3f411bd0cf79c45
			// with 1 and 255 before encoding.
			if ((Value?.Length ?? 0) >= 256)
			{
				value = Elrevia.Delphi.Units.System.__n96faef23f3f411bd0cf79c45(Value, 1, 255);
			}
			else
			{
				value = Value;
			}
			// The terminating null is added before translation, so the stored size is the byte
			// length of the translated text including it.
			value += "\0";
			FDataSet.Translate(value, ref value, true);
			byte[] data = Elrevia.Delphi.Units.System.BytesOf(value);
			return PutConstNode(TFieldType.ftString, data, data?.Length ?? 0);
		}

		internal int PutConstTime([In, Variant] object Value)
		{
			// When VarType reports 8, the value is read as text and parsed with StrToTime; any
			// other variant is converted directly. Only the Time part of the time stamp is kept,
			// in 4 bytes.
			TDateTime value = ((Variants.VarType(Value) != 8) ? VariantHelper.op_Implicit(Value) : SysUtils.StrToTime(Variants.VarToStr(Value)));
			TTimeStamp tTimeStamp = SysUtils.DateTimeToTimeStamp(value);
			return PutConstNode(TFieldType.ftTime, BitConverter.GetBytes(tTimeStamp.Time), 4);
		}

		/// <summary>
		/// Appends Size bytes of Data at the end of the image and returns FExprDataSize from before
		/// the call, which is the new bytes' offset within the data region. Data must hold at least
		/// Size bytes. Example: the first data written returns 0, and a 6-byte name written next
		/// makes the following call return 6.
		/// </summary>
		internal int PutData([In] byte[] Data, int Size)
		{
			int fExprDataSize = FExprDataSize;
			int exprData = GetExprData(FExprBufSize, Size);
			int low = 0;
			int high = Size - 1;
			int i = low;
			if (high >= i)
			{
				high++;
				do
				{
					FExprBuffer[exprData + i] = Data[i];
					i++;
				}
				while (i != high);
			}
			FExprDataSize += Size;
			return fExprDataSize;
		}

		/// <summary>
		/// Writes Node and its subtree and returns the node's offset in the node region. ParentOp
		/// tells a child which operator encloses it; the root gets coNOTDEFINED. Each parent node
		/// is placed before its children, and its operand slots are filled with the children's
		/// offsets once they are written.
		/// </summary>
		internal int PutExprNode(TExprNode Node, TCANOperator ParentOp)
		{
			int nodeOffset = 0;
			switch (Node.FKind)
			{
			case TExprNodeKind.enField:
			{
				TField tField = FieldFromNode(Node);
				// At the top level, or directly under an operator in the coNOT..coOR range, a
				// Boolean field alone is written as field <> BoolFalse so that it acts as a
				// condition. For example, a filter of just Active becomes Active <> False. Other
				// field types and other parents get a plain field node.
				if (ParentOp == TCANOperator.coNOTDEFINED || (ParentOp >= TCANOperator.coNOT && ParentOp <= TCANOperator.coOR))
				{
					if (tField.DataType != TFieldType.ftBoolean)
					{
						nodeOffset = PutFieldNode(tField, Node);
						break;
					}
					nodeOffset = PutNode(NODEClass.nodeBINARY, TCANOperator.coNE, 2);
					SetNodeOp(nodeOffset, 0, PutFieldNode(tField, Node));
					SetNodeOp(nodeOffset, 1, PutConstNode(TFieldType.ftBoolean, BitConverter.GetBytes(Elrevia.Vcl.Units.DBCommon.BoolFalse), 2));
				}
				else
				{
					nodeOffset = PutFieldNode(tField, Node);
				}
				break;
			}
			case TExprNodeKind.enConst:
				nodeOffset = PutConstant(Node);
				break;
			case TExprNodeKind.enOperator:
				switch (Node.FOperator)
				{
				// Operand 0 is the tested expression and operand 1 is the first of a chain of
				// list-element nodes. Each element holds an argument's offset in operand 0 and the
				// next element's offset in operand 1, with 0 ending the chain. With three
				// arguments, element A is made before any argument and holds the first one;
				// element B follows the second argument and is linked from A, and element C
				// follows the third and is linked from B.
				case TCANOperator.coIN:
				{
					nodeOffset = PutNode(NODEClass.nodeBINARY, TCANOperator.coIN, 2);
					SetNodeOp(nodeOffset, 0, PutExprNode(Node.FLeft, Node.FOperator));
					int listNode = PutNode(NODEClass.nodeLISTELEM, TCANOperator.coLISTELEM2, 2);
					SetNodeOp(nodeOffset, 1, listNode);
					int prevListNode = listNode;
					int low = 0;
					int high = Node.FArgs.Count - 1;
					int argIndex = low;
					if (high >= argIndex)
					{
						high++;
						do
						{
							int data2 = PutExprNode(Node.FArgs.get_Items(argIndex) as TExprNode, Node.FOperator);
							if (argIndex == 0)
							{
								SetNodeOp(prevListNode, 0, data2);
								SetNodeOp(prevListNode, 1, 0);
							}
							else
							{
								listNode = PutNode(NODEClass.nodeLISTELEM, TCANOperator.coLISTELEM2, 2);
								SetNodeOp(listNode, 0, data2);
								SetNodeOp(listNode, 1, 0);
								SetNodeOp(prevListNode, 1, listNode);
								prevListNode = listNode;
							}
							argIndex++;
						}
						while (argIndex != high);
					}
					break;
				}
				case TCANOperator.coISBLANK:
				case TCANOperator.coNOTBLANK:
				case TCANOperator.coNOT:
					// These operators take one operand, the left subtree.
					nodeOffset = PutNode(NODEClass.nodeUNARY, Node.FOperator, 1);
					SetNodeOp(nodeOffset, 0, PutExprNode(Node.FLeft, Node.FOperator));
					break;
				case TCANOperator.coEQ:
				case TCANOperator.coNE:
				case TCANOperator.coGT:
				case TCANOperator.coLT:
				case TCANOperator.coGE:
				case TCANOperator.coLE:
				case TCANOperator.coAND:
				case TCANOperator.coOR:
				case TCANOperator.coADD:
				case TCANOperator.coSUB:
				case TCANOperator.coMUL:
				case TCANOperator.coDIV:
				case TCANOperator.coLIKE:
				case TCANOperator.coASSIGN:
				{
					TCANOperator op = Node.FOperator;
					TExprNode left = Node.FLeft;
					TExprNode right = Node.FRight;
					// A comparison with a field on the right and a non-field on the left is
					// swapped so the field comes first. The operator is replaced by its entry in
					// ReverseOperator, indexed by the operator's byte value minus 3.
					if (op >= TCANOperator.coEQ && op <= TCANOperator.coLE && right.FKind == TExprNodeKind.enField && left.FKind != TExprNodeKind.enField)
					{
						TExprNode oldLeft = left;
						left = right;
						right = oldLeft;
						op = Elrevia.Vcl.Units.DBCommon.ReverseOperator[(byte)op - 3];
					}
					nodeOffset = 0;
					// Special encodings apply only to field-versus-constant tests whose original
					// operator is coEQ, coNE or coLIKE. The check reads Node.FOperator but uses
					// the already swapped left and right, so NULL = Field is handled like Field =
					// NULL.
					if (left.FKind == TExprNodeKind.enField && right.FKind == TExprNodeKind.enConst && (Node.FOperator == TCANOperator.coEQ || Node.FOperator == TCANOperator.coNE || Node.FOperator == TCANOperator.coLIKE))
					{
						// A comparison with NULL becomes a blank test: = NULL gives coISBLANK and
						// <> NULL gives coNOTBLANK, while LIKE NULL is reported as
						// SExprBadNullTest.
						if (Variants.VarIsNull(right.FData))
						{
							switch (Node.FOperator)
							{
							case TCANOperator.coEQ:
								op = TCANOperator.coISBLANK;
								break;
							case TCANOperator.coNE:
								op = TCANOperator.coNOTBLANK;
								break;
							default:
								Db.DatabaseError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Vcl.Units.DBConsts), "Elrevia.Vcl.DBConsts:SExprBadNullTest"), null);
								break;
							}
							nodeOffset = PutNode(NODEClass.nodeUNARY, op, 1);
							SetNodeOp(nodeOffset, 0, PutExprNode(left, Node.FOperator));
						}
						else
						{
							TFieldType fDataType = right.FDataType;
							// Only constants of type ftString, ftFixedChar..ftWideString or ftGuid
							// qualify, and only when their text is not empty.
							if ((fDataType == TFieldType.ftString || (fDataType >= TFieldType.ftFixedChar && fDataType <= TFieldType.ftWideString) || fDataType == TFieldType.ftGuid) && Variants.VarToStr(right.FData) is string text && text.Length > 0)
							{
								// Operand 0 of a compare node is 1 when foCaseInsensitive is set,
								// otherwise 0.
								int val = (((FOptions & TFilterOptions.foCaseInsensitive) != 0) ? 1 : 0);
								int partialLength = 0;
								// When the parser marked the node partial, the whole text length
								// is used. Otherwise, unless foNoPartialCompare is set, a text
								// longer than one character that ends in '*' is passed to
								// __n69a0037439630d3c9fbaef53 and its resulting length is used. A
								// lone '*' gets no partial length.
								if (Node.FPartial)
								{
									partialLength = text.Length;
								}
								else if ((FOptions & TFilterOptions.foNoPartialCompare) == 0 && text.Length > 1 && text[text.Length - 1] == '*')
								{
									Elrevia.Delphi.Units.System.__n69a0037439630d3c9fbaef53(ref text, text.Length, 1);
									partialLength = text.Length;
								}
								// A compare node is written only when case folding or a partial
								// length applies. Otherwise nodeOffset stays 0 and a plain binary node is
								// written below.
								if (val != 0 || partialLength != 0)
								{
									nodeOffset = PutNode(NODEClass.nodeCOMPARE, op, 4);
									SetNodeOp(nodeOffset, 0, val);
									SetNodeOp(nodeOffset, 1, partialLength);
									SetNodeOp(nodeOffset, 2, PutExprNode(left, Node.FOperator));
									SetNodeOp(nodeOffset, 3, PutConstStr(text));
								}
							}
						}
					}
					if (nodeOffset == 0)
					{
						// The blank tests keep only the left side as their operand.
						if (op == TCANOperator.coISBLANK || op == TCANOperator.coNOTBLANK)
						{
							nodeOffset = PutNode(NODEClass.nodeUNARY, op, 1);
							int data = PutExprNode(left, Node.FOperator);
							SetNodeOp(nodeOffset, 0, data);
						}
						else
						{
							nodeOffset = PutNode(NODEClass.nodeBINARY, op, 2);
							// The left side is written before the right, so its node lies lower in
							// the node region.
							int data2 = PutExprNode(left, Node.FOperator);
							int data3 = PutExprNode(right, Node.FOperator);
							SetNodeOp(nodeOffset, 0, data2);
							SetNodeOp(nodeOffset, 1, data3);
						}
					}
					break;
				}
				}
				break;
			case TExprNodeKind.enFunc:
			{
				// Operand 0 is the data offset of the null-terminated function name, which is
				// stored untranslated. Operand 1 is the first argument list element, built the
				// same way as the IN list, or 0 when FArgs is null.
				nodeOffset = PutNode(NODEClass.nodeFUNC, TCANOperator.coFUNC2, 2);
				string funcName = Variants.VarToStr(Node.FData);
				byte[] nameBytes = Elrevia.Delphi.Units.System.BytesOf(funcName + "\0");
				SetNodeOp(nodeOffset, 0, PutData(nameBytes, nameBytes?.Length ?? 0));
				if (Node.FArgs != null)
				{
					int listNode = PutNode(NODEClass.nodeLISTELEM, TCANOperator.coLISTELEM2, 2);
					SetNodeOp(nodeOffset, 1, listNode);
					int prevListNode = listNode;
					int low = 0;
					int high = Node.FArgs.Count - 1;
					int argIndex = low;
					if (high >= argIndex)
					{
						high++;
						do
						{
							// Each argument is encoded with the function node's FOperator as its
							// parent operator.
							int data2 = PutExprNode(Node.FArgs.get_Items(argIndex) as TExprNode, Node.FOperator);
							if (argIndex == 0)
							{
								SetNodeOp(prevListNode, 0, data2);
								SetNodeOp(prevListNode, 1, 0);
							}
							else
							{
								listNode = PutNode(NODEClass.nodeLISTELEM, TCANOperator.coLISTELEM2, 2);
								SetNodeOp(listNode, 0, data2);
								SetNodeOp(listNode, 1, 0);
								SetNodeOp(prevListNode, 1, listNode);
								prevListNode = listNode;
							}
							argIndex++;
						}
						while (argIndex != high);
					}
				}
				else
				{
					SetNodeOp(nodeOffset, 1, 0);
				}
				break;
			}
			}
			return nodeOffset;
		}

		/// <summary>
		/// Operand 0 is FieldNo and operand 1 is the data offset of the translated, null-terminated
		/// name. With poFieldNameGiven the name comes from the resolved field; otherwise the name
		/// as written in the expression is stored.
		/// </summary>
		internal int PutFieldNode(TField Field, TExprNode Node)
		{
			string value = null;
			if ((FParserOptions & TParserOptions.poFieldNameGiven) != 0)
			{
				FDataSet.Translate(Field.FieldName, ref value, true);
			}
			else
			{
				FDataSet.Translate(Variants.VarToStr(Node.FData), ref value, true);
			}
			value += "\0";
			int nodeOffset = PutNode(NODEClass.nodeFIELD, TCANOperator.coFIELD2, 2);
			SetNodeOp(nodeOffset, 0, Field.FieldNo);
			byte[] data = Elrevia.Delphi.Units.System.BytesOf(value);
			SetNodeOp(nodeOffset, 1, PutData(data, data?.Length ?? 0));
			return nodeOffset;
		}

		/// <summary>
		/// Inserts a node at the end of the node region and returns its offset there. A node takes
		/// 8 bytes (the node class and the operator, each as a 4-byte int) plus 2 bytes per
		/// operand, and SetNodeOp fills the operand slots later. Example: starting empty, a
		/// 2-operand node takes 12 bytes at offset 0, and the next node starts at 12. The insertion
		/// shifts the whole data region up, which leaves data offsets unchanged.
		/// </summary>
		internal int PutNode(NODEClass NodeType, TCANOperator OpType, int OpCount)
		{
			int size = 8 + (OpCount << 1);
			int exprData = GetExprData(10 + FExprNodeSize, size);
			WriteBufBytes(ref exprData, BitConverter.GetBytes((int)(byte)NodeType));
			WriteBufBytes(ref exprData, BitConverter.GetBytes((int)(byte)OpType));
			int fExprNodeSize = FExprNodeSize;
			FExprNodeSize += size;
			return fExprNodeSize;
		}

		/// <summary>
		/// Stores Data as a 16-bit operand in slot Index of the node at offset Node, at byte 10 +
		/// Node + 8 + 2 × Index; for node 12, slot 1 this is byte 32. The cast keeps only the low
		/// 16 bits of Data.
		/// </summary>
		internal void SetNodeOp(int Node, int Index, int Data)
		{
			int Pos = 10 + Node + 8 + (Index << 1);
			WriteBufBytes(ref Pos, BitConverter.GetBytes((ushort)Data));
		}

		/// <summary>
		/// Chooses the encoder by the node's FDataType. BCD and FMTBcd constants pass FDataSize as
		/// the decimal count, and any type not listed is reported with SExprBadConst, formatted
		/// with the value.
		/// </summary>
		internal int PutConstant(TExprNode Node)
		{
			int result = 0;
			switch (Node.FDataType)
			{
			case TFieldType.ftSmallint:
			case TFieldType.ftInteger:
			case TFieldType.ftWord:
			case TFieldType.ftAutoInc:
			case TFieldType.ftLongWord:
			case TFieldType.ftShortint:
			case TFieldType.ftByte:
				result = PutConstInt(Node.FDataType, Node.FData);
				break;
			case TFieldType.ftSingle:
				result = PutConstSingle(Node.FData);
				break;
			case TFieldType.ftFloat:
			case TFieldType.ftCurrency:
			case TFieldType.ftExtended:
				result = PutConstFloat(Node.FData);
				break;
			case TFieldType.ftString:
			case TFieldType.ftFixedChar:
			case TFieldType.ftWideString:
			case TFieldType.ftGuid:
				result = PutConstStr(Variants.VarToStr(Node.FData));
				break;
			case TFieldType.ftDate:
				result = PutConstDate(Node.FData);
				break;
			case TFieldType.ftTime:
				result = PutConstTime(Node.FData);
				break;
			case TFieldType.ftDateTime:
				result = PutConstDateTime(Node.FData);
				break;
			case TFieldType.ftTimeStamp:
				result = PutConstSQLTimeStamp(Node.FData);
				break;
			case TFieldType.ftBoolean:
				result = PutConstBool(Node.FData);
				break;
			case TFieldType.ftBCD:
				result = PutConstBCD(Node.FData, Node.FDataSize);
				break;
			case TFieldType.ftFMTBcd:
				result = PutConstFMTBCD(Node.FData, Node.FDataSize);
				break;
			case TFieldType.ftLargeint:
				result = PutConstInt64(Node.FDataType, Node.FData);
				break;
			default:
			{
				string text = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Vcl.Units.DBConsts), "Elrevia.Vcl.DBConsts:SExprBadConst");
				object[] @object = new object[1];
				@object[0] = Node.FData;
				Db.DatabaseErrorFmt(text, @object, null);
				break;
			}
			}
			return result;
		}

		/// <summary>
		/// With poFieldNameGiven, FFieldName is looked up and Name is ignored. With poUseOrigNames,
		/// the fields are scanned for one whose Origin yields an OriginalFieldName equal to Name
		/// under the case-sensitive AnsiCompareStr. If neither step finds a field,
		/// FieldByName(Name) is used.
		/// </summary>
		internal TField GetFieldByName(string Name)
		{
			TFieldInfo AFieldInfo = default(TFieldInfo);
			TField tField = null;
			if ((FParserOptions & TParserOptions.poFieldNameGiven) != 0)
			{
				tField = FDataSet.FieldByName(FFieldName);
			}
			else if ((FParserOptions & TParserOptions.poUseOrigNames) != 0)
			{
				int low = 0;
				int high = FDataSet.FieldCount - 1;
				int index = low;
				if (high >= index)
				{
					high++;
					do
					{
						TField candidate = FDataSet.Fields[index];
						if (Elrevia.Vcl.Units.DBCommon.GetFieldInfo(candidate.Origin, ref AFieldInfo) && SysUtils.AnsiCompareStr(Name, AFieldInfo.OriginalFieldName) == 0)
						{
							tField = candidate;
							// A field matched by origin name returns here, before the
							// calculated-field check and the dependency marking below.
							return tField;
						}
						index++;
					}
					while (index != high);
				}
			}
			if (tField == null)
			{
				tField = FDataSet.FieldByName(Name);
			}
			// Aggregate expressions may not refer to calculated fields; such a field is reported
			// with SExprNoAggOnCalcs.
			if (tField != null && tField.FieldKind == TFieldKind.fkCalculated && (FParserOptions & TParserOptions.poAggregate) != 0)
			{
				string text = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Vcl.Units.DBConsts), "Elrevia.Vcl.DBConsts:SExprNoAggOnCalcs");
				object[] @object = new object[1];
				@object[0] = tField.FieldName;
				Db.DatabaseErrorFmt(text, @object, null);
			}
			if ((FParserOptions & TParserOptions.poFieldDepend) != 0 && tField != null && FDependentFields != null)
			{
				// FieldNo counts from 1, so field 1 sets bit 0.
				FDependentFields.set_Bits(tField.FieldNo - 1, true);
			}
			return tField;
		}

		/// <summary>
		/// Creates a filter engine for a dataset.
		/// </summary>
		public TFilterExpr(TDataSet DataSet, TFilterOptions Options, TParserOptions ParseOptions, [In] string FieldName, TBits DepFields, byte[] FieldMap)
		{
			// The map is cloned, then its first 52 bytes are copied into FFieldMap, so it must be
			// non-null and hold at least 52 entries.
			if (FieldMap != null)
			{
				FieldMap = (byte[])FieldMap.Clone();
			}
			FFieldMap = new byte[52];
			Array.Copy(FieldMap, FFieldMap, 52);
			FDataSet = DataSet;
			FOptions = Options;
			FFieldName = FieldName;
			FParserOptions = ParseOptions;
			FDependentFields = DepFields;
		}

		/// <summary>
		/// Destroys the filter engine.
		/// </summary>
		[Elrevia.Delphi.TIdentifierAttribute("Destroy")]
		public virtual void Dispose()
		{
			if (Disposed_)
			{
				return;
			}
			// Replaces FExprBuffer with an empty array; copyCount is forced to 0, so nothing is
			// copied.
			byte[] oldBuffer = FExprBuffer;
			byte[] newBuffer = new byte[0];
			if (oldBuffer != null)
			{
				int copyCount;
				if ((copyCount = oldBuffer.Length) > 0)
				{
					copyCount = 0;
				}
				if (copyCount > 0)
				{
					Array.Copy(oldBuffer, newBuffer, copyCount);
				}
			}
			FExprBuffer = newBuffer;
			// Pops FNodes until it is empty, freeing each node and its argument list, whether or
			// not the node was linked into a tree.
			while (FNodes != null)
			{
				TExprNode fNodes = FNodes;
				FNodes = fNodes.FNext;
				if (fNodes.FArgs != null)
				{
					fNodes.FArgs.Free();
				}
				fNodes.Free();
			}
			Disposed_ = true;
		}

		/// <summary>
		/// Supplies a dataset that the filter uses to resolve symbols and data in the filter expression.
		/// </summary>
		[Browsable(false)]
		public TDataSet DataSet
		{
			set
			{
				// Sets the dataset used for later field lookups and name translation; nodes
				// already built keep the types and sizes taken from the earlier dataset.
				FDataSet = value;
			}
		}

		/// <summary>
		/// Creates a new comparison node that compares the Field to the given value using the given operator.
		/// The comparison node can then be linked to existing nodes to extend the filter expression.
		/// </summary>
		public TExprNode NewCompareNode(TField Field, TCANOperator Operator, [In] [Variant] object Value)
		{
			// The constant takes the field's DataType and Size so that PutConstant encodes it as
			// the field's type. The field node is created through NewNode too, so it is resolved
			// and chained into FNodes.
			TExprNode right = NewNode(TExprNodeKind.enConst, TCANOperator.coNOTDEFINED, Value, null, null);
			right.FDataType = Field.DataType;
			right.FDataSize = Field.Size;
			return NewNode(TExprNodeKind.enOperator, Operator, Variants.Unassigned(), NewNode(TExprNodeKind.enField, TCANOperator.coNOTDEFINED, VariantHelper.op_Implicit(Field.FieldName), null, null), right);
		}

		/// <summary>
		/// Creates a node and pushes it on FNodes so that Dispose frees it. A field node is
		/// resolved at once and copies the field's DataType and Size, and an unknown name is
		/// reported with SFieldNotFound. FPartial starts false and FArgs null, and callers set them
		/// afterwards.
		/// </summary>
		public TExprNode NewNode(TExprNodeKind Kind, TCANOperator Operator, [In] [Variant] object Data, TExprNode Left, TExprNode Right)
		{
			TExprNode tExprNode = new TExprNode();
			tExprNode.FNext = FNodes;
			tExprNode.FKind = Kind;
			tExprNode.FPartial = false;
			tExprNode.FOperator = Operator;
			tExprNode.FData = Data;
			tExprNode.FLeft = Left;
			tExprNode.FRight = Right;
			FNodes = tExprNode;
			FNodes.FArgs = null;
			if (Kind == TExprNodeKind.enField)
			{
				TField fieldByName = GetFieldByName(Variants.VarToStr(Data));
				if (fieldByName == null)
				{
					string text = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Vcl.Units.DBConsts), "Elrevia.Vcl.DBConsts:SFieldNotFound");
					object[] @object = new object[1];
					@object[0] = Data;
					Db.DatabaseErrorFmt(text, @object, null);
				}
				tExprNode.FDataType = fieldByName.DataType;
				tExprNode.FDataSize = fieldByName.Size;
			}
			return tExprNode;
		}

		/// <summary>
		/// Builds the image for the tree under Root and returns FExprBuffer itself. The buffer is
		/// first cut to 10 bytes to reserve the header, then PutExprNode adds nodes and data, and
		/// the header is written last because it holds the final sizes. Only the buffer size is
		/// reset here; FExprNodeSize and FExprDataSize carry over from earlier calls on this
		/// instance.
		/// </summary>
		public byte[] GetFilterData(TExprNode Root)
		{
			FExprBufSize = 10;
			byte[] oldBuffer = FExprBuffer;
			int newSize = FExprBufSize;
			int length = newSize;
			if (newSize < 0)
			{
				length = 0;
			}
			byte[] newBuffer = new byte[length];
			if (newSize > 0 && oldBuffer != null)
			{
				int copyCount;
				if ((copyCount = oldBuffer.Length) > newSize)
				{
					copyCount = newSize;
				}
				if (copyCount > 0)
				{
					Array.Copy(oldBuffer, newBuffer, copyCount);
				}
			}
			FExprBuffer = newBuffer;
			PutExprNode(Root, TCANOperator.coNOTDEFINED);
			int Pos = 0;
			// The header holds five 16-bit values: 2, the total size, 65535, 10 (the start of the
			// node region) and 10 + FExprNodeSize (the start of the data region). Example: three
			// 12-byte nodes and 20 bytes of data give a total of 66 and a data start of 46.
			WriteBufBytes(ref Pos, BitConverter.GetBytes((ushort)2));
			WriteBufBytes(ref Pos, BitConverter.GetBytes((ushort)FExprBufSize));
			WriteBufBytes(ref Pos, BitConverter.GetBytes((ushort)65535));
			WriteBufBytes(ref Pos, BitConverter.GetBytes((ushort)10));
			WriteBufBytes(ref Pos, BitConverter.GetBytes((ushort)(FExprNodeSize + 10)));
			return FExprBuffer;
		}

		public void Free()
		{
			// Passes this instance to TObjectHelper.Free.
			TObjectHelper.Free(this);
		}

		[return: Elrevia.Delphi.TAliasTypeAttribute(typeof(Elrevia.Delphi.__na21253d601aa31a4612b438b))]
		public __na21253d601aa31a4612b438b ClassType()
		{
			// Casts the result of TObjectHelper.ClassType to __na21253d601aa31a4612b438b.
			return (__na21253d601aa31a4612b438b)TObjectHelper.ClassType(this);
		}

		/// <summary>
		/// Retrieves a string that names the type of object referenced by Self.
		/// </summary>
		[TMethod(4u)]
		public static string ClassName(cx Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		/// <summary>
		/// Indicates whether the object referenced by Self is of the type named by Name.
		/// </summary>
		[TMethod(4u)]
		public static bool ClassNameIs(cx Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		/// <summary>
		/// Returns the parent class of the class referenced by Self.
		/// </summary>
		[TMethod(4u)]
		[return: Elrevia.Delphi.TAliasTypeAttribute(typeof(Elrevia.Delphi.__na21253d601aa31a4612b438b))]
		public static __na21253d601aa31a4612b438b ClassParent(cx Self)
		{
			return (__na21253d601aa31a4612b438b)TObjectHelper.ClassParent(Self);
		}

		/// <summary>
		/// Retrieves a System.Type that describes the class of the object referenced by Self.
		/// </summary>
		[TMethod(4u)]
		public static Type ClassInfo(cx Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		/// <summary>
		/// Determines whether the object referenced by Self is or is descended from the class or interface referred to by AClass.
		/// </summary>
		[TMethod(4u)]
		public static bool InheritsFrom(cx Self, __na21253d601aa31a4612b438b AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		/// <summary>
		/// Gets the address of a published method from its name.
		/// </summary>
		[TMethod(4u)]
		public static MemberInfo MethodAddress(cx Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		/// <summary>
		/// Gets the name of a published method as a string.
		/// </summary>
		[TMethod(4u)]
		public static string MethodName(cx Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public object FieldAddress([In] string AName)
		{
			// Passes this instance and AName to TObjectHelper.FieldAddress.
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch([In, Out] ref object Message)
		{
			// Passes this instance and Message to TObjectHelper.Dispatch, which may update Message
			// through the reference.
			TObjectHelper.Dispatch(this, ref Message);
		}

		static TFilterExpr()
		{
			// Runs the DBCommon class constructor first, so that BoolFalse and ReverseOperator,
			// read by PutExprNode, are initialized before any member of this class runs.
			RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Vcl.Units.DBCommon).TypeHandle);
		}
	}
}
