/*
 * Builds a grouped WinForms tree from the rows of a BindingSource, with one node level per column
 * listed in NodeKeyColumns, and keeps the tree selection and the source position in step. Load
 * sorts the source by the plain key columns and walks each row through the levels. CheckLevel adds
 * a node when a value changes or a shallower level has just broken for the row, and per-level
 * stacks let coded, hierarchical and custom levels nest nodes within one depth. Overrides cancel
 * expand or collapse on double-click and cascade checks while Ctrl is held.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
	public class SOLRITRATreeView : TreeView
	{

		#region Declarations

        /// <summary>
        /// One entry per ';'-separated item of NodeKeyColumns, rebuilt by CreateLevels on every
        /// Load.
        /// </summary>
        private SOLRITRATreeLevel[] levels;
        /// <summary>
        /// Set by CheckLevel once a level creates a node for the current row, so every deeper level
        /// also creates one for that row; Load clears it for each row.
        /// </summary>
        private bool breaking;
        /// <summary>
        /// Lets Initialize hook its handlers only once, however often Load runs.
        /// </summary>
        private bool _initialized = false;
        /// <summary>
        /// Cleared when a non-last-level node is selected, so the CurrentChanged that follows does
        /// not move the selection down to that row's last-level node.
        /// </summary>
        private bool canSelectNode = true;
        /// <summary>
        /// Codes of hierarchical rows already placed during the current Load, used to skip
        /// duplicates.
        /// </summary>
        private List<string> _hCodeFields;
        /// <summary>
        /// Codes already followed up to their parent during the current Load; this stops the parent
        /// search from looping when codes point at each other.
        /// </summary>
        private List<String> _hRecursiveParents;
        private string _nodeKeyColumns = "";
        private string[] _nodeTextFormats = new string[0];
        private BindingSource _bindingSource;
        private bool _expandOnDoubleClick = false;

        /// <summary>
        /// Raised for every node CheckLevel creates and by RefreshNode, after NodeTextFormats has
        /// been applied.
        /// </summary>
        public CustomizingNodeEventHandler CustomizingNode;

        /// <summary>
        /// Ticks of the previous mouse press; zeroed after an allowed expand or collapse so the
        /// next click cannot pair with it.
        /// </summary>
        private long m_FirstMouseDownTime = 0;
        /// <summary>
        /// True while the latest press fell on the same node within the double-click window.
        /// </summary>
        private bool doubleClicked = false;
        /// <summary>
        /// DoubleClickTime is in milliseconds and DateTime ticks are 100 ns, so 500 ms becomes
        /// 5,000,000 ticks.
        /// </summary>
        private long doubleClickTime = System.Windows.Forms.SystemInformation.DoubleClickTime * 10000;

        private bool _expandColapse = false;
        /// <summary>
        /// Node under the first press of a possible double-click; forgotten once the window
        /// expires.
        /// </summary>
        private TreeNode clickedNode = null;
        /// <summary>
        /// While true, checking a node cascades to its children and may update its parent.
        /// </summary>
        private bool ctrlIsBeenPressed = false;
		#endregion


        #region Properties

        public BindingSource BindingSource
        {
            get { return _bindingSource; }
            set { _bindingSource = value; }
        }

        /// <summary>
        /// Semicolon-separated level columns with optional prefixes: '+' or '*' for code-prefix
        /// levels ('+' needs a dot after the parent code), '%' for 'code&lt;-parentCode'
        /// hierarchies, and '#' for custom-matched levels.
        /// </summary>
        public string NodeKeyColumns
        {
            get { return _nodeKeyColumns; }
            set { _nodeKeyColumns = value; }
        }

        /// <summary>
        /// One entry per level index, each in the form 'format;col1;col2'; see FormatRow.
        /// </summary>
        public string[] NodeTextFormats
        {
            get { return _nodeTextFormats; }
            set { _nodeTextFormats = value; }
        }

        [Description("Indica se o nodo deve ser expandido ao sofrer o DoubleClick")]
        [DefaultValue(false)]
        [Category("GARMEREL Sistemas")]
        public bool ExpandOnDoubleClick
        {
            get { return _expandOnDoubleClick; }
            set { _expandOnDoubleClick = value; }
        }

        #endregion


        #region Events

        /// <summary>
        /// Raised once, on the first Load.
        /// </summary>
        public event InitializeTreeViewEventHandler InitializeTreeView;

        /// <summary>
        /// Consulted by FindCustomStructLevel for '#' levels. A handler that sets Customized
        /// decides through IsParent whether a stacked node is the parent.
        /// </summary>
        private event CustomFindStructLevelEventHandler CustomFindStructLevel;

        #endregion

		#region Methods

        /// <summary>
        /// Carrega a TreeView expandindo todos os nós.
        /// 
        /// </summary>
        public void Load()
        {
            Load(true, null);
        }

        /// <summary>
        /// Carrega a TreeView.
        /// </summary>
        /// <param name="ExpandAll"></param>
        public void Load(bool ExpandAll)
        {
            Load(ExpandAll, null);
        }

        /// <summary>
        /// Carrega a TreeView com um nó raiz específico.
        /// </summary>
        /// <param name="ExpandAll"></param>
        /// <param name="root"></param>
        public void Load(bool ExpandAll, SOLRITRATreeNode root)
        {
            // Throws when no BindingSource is set.
            Initialize();
            BeginUpdate();
            try
            {
                Nodes.Clear();
                // Both lists hold codes of the current pass only, so they start empty on each
                // build.
                _hCodeFields = new List<string>();
                _hRecursiveParents = new List<string>();

                CreateLevels(this.NodeKeyColumns);

                // Hierarchical levels are left out of the sort. For 'ESTADO; CIDADE; NOME' the
                // sort is 'ESTADO, CIDADE, NOME', which puts equal group values on adjacent rows
                // so each change is a single group break.
                string sort = "";
                foreach (SOLRITRATreeLevel level in levels)
                {
                    if (!level.Hierarc)
                    {
                        if (!string.IsNullOrEmpty(sort)) sort += ", ";
                        sort += level.FieldName;
                    }
                }

                try
                {
                    _bindingSource.Sort = sort;
                }
                catch (Exception ex)
                {
                    // Wraps the failure with a message naming the key columns and the sort that
                    // was tried.
                    throw new Exception(string.Format(Properties.Resources.SlibErrorOrdenarColunaTreeView, NodeKeyColumns, sort), ex);
                }

                // When a root is given, it is the parent of every top-level node CheckLevel
                // creates.
                if (root != null)
                    this.Nodes.Add(root);

                // Rows SP/Campinas/Ana and SP/Campinas/Bia: the first row creates a node at all
                // three levels. On the second row ESTADO and CIDADE equal the stored values, so
                // only a NOME node is added under Campinas.
                foreach (DataRowView rowView in _bindingSource)
                {
                    this.breaking = false;
                    for (int i = 0; i < levels.Length; i++)
                    {
                        // A null column value ends this row at the current depth, so deeper levels
                        // get no node for it.
                        if (rowView[levels[i].FieldName] == null)
                        {
                            break;
                        }
                        if (levels[i].Hierarc)
                            CheckHierarcLevel(root, rowView.Row, ref this.breaking, ref levels[i]);
                        else
                            CheckLevel(root, rowView.Row, ref this.breaking, ref levels[i]);
                    }
                }

                if (Nodes.Count > 0)
                {
                    if (ExpandAll)
                        this.ExpandAll();

                    // Selecting the first top node raises AfterSelect, which moves the
                    // BindingSource to that node's row.
                    SelectedNode = Nodes[0];
                    TopNode = SelectedNode;
                }
            }
            finally
            {
                // Runs in finally so painting resumes even when the level spec or the sort throws.
                EndUpdate();
            }
        }

		/// <summary>
		/// Retorna a coluna que identifica o ultimo level do nodo treeview, conforme está definido em NodeKeyColumns.
		/// </summary>
		/// <returns></returns>
        public string GetKeyColumn()
        {
			// Returns "" before the first Load has built levels.
			if (levels != null && levels.Length > 0)
				return levels[levels.Length-1].FieldName;
			else
				return "";
        }

		#endregion

		#region Internals

        private void Initialize()
        {
            if (!_initialized)
            {
                if (_bindingSource == null)
                    throw new Exception(Properties.Resources.SLibValidLoadTreeViewDevePossuirBindingSource);

                // These two handlers run the two-way sync between the selection and the
                // BindingSource position.
                AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);
                _bindingSource.CurrentChanged += new EventHandler(_bindingSource_CurrentChanged);

                if (InitializeTreeView != null)
                    InitializeTreeView(this, new InitializeTreeViewEventArgs(this));

                _initialized = true;
            }
        }

		/// <summary>
		/// Trata o evento AfterSelect da TreeView.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            canSelectNode = IsLastLevel(SelectedNode);
            if (this._bindingSource != null)
                this._bindingSource.Position = GetPosition(e.Node);
        }

		/// <summary>
		/// Trata o evento CurrentChanged do DataSetBindingSource, atualizando
		/// a posição da TreeView.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _bindingSource_CurrentChanged(object sender, EventArgs e)
		{
			// Nothing to sync before nodes are built or while the source is empty.
			if (Nodes.Count == 0 || _bindingSource == null || _bindingSource.Count == 0)
				return ;

			DataRowView rowView = (DataRowView)_bindingSource.Current;
			// GetNode only returns last-level nodes, so a position change selects the deepest node
			// for that row.
			SOLRITRATreeNode node = GetNode(rowView.Row);
			if (node != null &&  node != SelectedNode)
			{
                if (canSelectNode)
                {
                    this.SelectedNode = node;
                    if (!node.IsVisible)
                        node.EnsureVisible();
                }
			}

            // Reset after each handled change so later position changes select nodes again.
            canSelectNode = true;
		}

		/// <summary>
		/// Cria os levels de acordo com os campos informados na propriedade NodeKeyColumns.
		/// </summary>
		/// <param name="breakFields"></param>
		private void CreateLevels(string breakFields)
		{
			// Splits and trims, so ' ESTADO ;+CONTA' gives 'ESTADO' and '+CONTA'. An empty string
			// yields one level with an empty name.
			string[] fields = breakFields.Split(';');
			this.levels =  new SOLRITRATreeLevel[fields.Length];

			int i = 0;
			for(;i < fields.Length; i++)
				fields[i] = fields[i].Trim();

			i = 0;
			for(;i < this.levels.Length; i++)
			{
				SOLRITRATreeLevel level = new SOLRITRATreeLevel();
				level.Index = i;
				// '+' and '*' both mark code-prefix levels; '+' also requires a dot after the
				// parent code (see FindStructLevel).
				level.Struct = fields[i].StartsWith("+") || fields[i].StartsWith("*");
				level.HasPoint = fields[i].StartsWith("+");
                level.Hierarc = fields[i].StartsWith("%");
                level.CustomStruct = fields[i].StartsWith("#");

                string fieldName;
                // Drops the one-character prefix, so '*CONTA' reads column CONTA; '%' specs are
                // handled by the split below.
                if (level.Struct || level.CustomStruct)
					fieldName = fields[i].Substring(1);
				else
					fieldName = fields[i];

                if (level.Hierarc)
                {
                    // '%CODIGO<-CODPAI' gives FieldName CODIGO and parent column CODPAI; a spec
                    // without '<-' is rejected.
                    if (!fields[i].Contains("<-"))
                        throw new Exception(Properties.Resources.SLibValidEstruturaHierarquicaIncorreta);
                    string[] temp = fields[i].Split(new string[] { "<-" }, StringSplitOptions.None);
                    fieldName = temp[0].Substring(1);
                    level.HParentFieldName = temp[1];
                }

				level.FieldName = fieldName;
				// Paired stacks of values and nodes at this depth that later rows at the same
				// depth may nest under.
				level.ParentKeys = new System.Collections.Stack();
				level.ParentNodes = new System.Collections.Stack();

				levels[i] = level;
			}
		}

		/// <summary>
		/// Verifica o nível da TreeView, adicionando os nos caso necessário.
		/// </summary>
		/// <param name="root"></param>
		/// <param name="row"></param>
		/// <param name="breaking"></param>
		/// <param name="level"></param>
		/// <returns></returns>
        private SOLRITRATreeNode CheckLevel(SOLRITRATreeNode root, DataRow row, ref bool breaking, ref SOLRITRATreeLevel level)
		{
			string data = row[level.FieldName].ToString();
			// A node is created when a shallower level already broke for this row or the value
			// differs from the last value at this depth. Otherwise the row shares the existing
			// node and null is returned.
			if (breaking || data != level.Value)
			{
				// These searches leave in level.Node the same-depth node that the new node should
				// nest under, if one is found.
				if (level.Struct)
					FindStructLevel(data, ref level);

                if (level.Hierarc)
                {
                    string hData = row[level.HParentFieldName].ToString();
                    FindHierarcLevel(hData, ref level);
                }

                if (level.CustomStruct)
                    FindCustomStructLevel(data, ref level, row);

                SOLRITRATreeNode parent;
                // A custom level nests under the matched stacked node. With no match, it goes
                // under the previous level's node, or root at depth 0.
                if (level.CustomStruct)
                {
                    if (level.Node == null)
                    {
                        if (level.Index == 0)
                            parent = root;
                        else
                            parent = levels[level.Index - 1].Node;
                    }
                    else
                    {
                        parent = level.Node;
                    }
                }
                else
                {
                    // An empty stack, or a hierarchical row whose parent column is DBNull,
                    // attaches to the previous level's node or root; otherwise the node found
                    // above is the parent.
                    if (level.ParentNodes.Count != 0)
                        if (level.Hierarc && (row[level.HParentFieldName] == DBNull.Value))
                            if (level.Index == 0)
                                parent = root;
                            else
                                parent = levels[level.Index - 1].Node;
                        else
                            parent = level.Node;
                    else
                    {
                        if (level.Index == 0)
                            parent = root;
                        else
                            parent = levels[level.Index - 1].Node;
                    }
                }

				// Clears deeper levels, stacks included, so rows below the new node start a fresh
				// group instead of nesting under nodes from an earlier group.
				ResetLevels(level.Index + 1);

                // The level index is also the image index, so each depth can show its own icon.
                int imageIndex = level.Index;
				SOLRITRATreeNode node = new SOLRITRATreeNode(data, row, imageIndex, imageIndex);
				node.BreakLevel = level.Index;

                // Hierarchical nodes are placed by DataTable row order, since the parent search
                // creates nodes out of source order; the other nodes follow the sorted source and
                // are appended.
                if (level.Hierarc)
                {
                    if (parent == null)
                        InsertHierarcNode(this.Nodes, node);
                    else
                        InsertHierarcNode(parent.Nodes, node);
                }
                else
                {
                    if (parent == null)
                        this.Nodes.Add(node);
                    else
                        parent.Nodes.Add(node);
                }

				OnCustomizingNode(node, row);
				// Stored so the next row compares against this value, and so deeper levels of this
				// row use this node as parent.
				level.Node = node;
				level.Value = data;
				
				// Pushed so later rows at this depth can find this node as a parent.
				if (level.Struct || level.Hierarc || level.CustomStruct)
				{
					level.ParentKeys.Push(data);
					level.ParentNodes.Push(node);
				}

                breaking = true;

                return node;
			}

            return null;
		}

        /// <summary>
        /// Executa o tratamento para um treeview com estrutura hierarquica.
        /// </summary>
        /// <param name="root"></param>
        /// <param name="row"></param>
        /// <param name="breaking"></param>
        /// <param name="level"></param>
        private void CheckHierarcLevel(SOLRITRATreeNode root, DataRow row, ref bool breaking, ref SOLRITRATreeLevel level)
        {
            // A code already placed, for example as the parent of an earlier row, is skipped.
            if (_hCodeFields.Contains(row[level.FieldName].ToString()))
                return;

            // A row with no parent code becomes a top-level node.
            if (row[level.HParentFieldName] == DBNull.Value)
            {
                CheckLevel(root, row, ref breaking, ref level);
                _hCodeFields.Add(row[level.FieldName].ToString());
            }
            else //Não é pai
            {
                if (!_hCodeFields.Contains(row[level.FieldName].ToString()))
                {
                    // Finds the parent row anywhere in the source and places it first,
                    // recursively, so the parent node exists before this child is attached. If C
                    // has parent B and B has parent A, handling C places A, then B, then C.
                    foreach (DataRowView rowPai in _bindingSource)
                    {
                        if (rowPai.Row[level.FieldName].ToString() == row[level.HParentFieldName].ToString())
                        {
                            // A code seen again during the climb returns at once, which ends
                            // cyclic parent chains.
                            if (_hRecursiveParents.Contains(row[level.FieldName].ToString()))
                                return;
                            _hRecursiveParents.Add(row[level.FieldName].ToString());
                            CheckHierarcLevel(root, rowPai.Row, ref breaking, ref level);
                        }
                    }
                }
                
                // Inside CheckLevel, FindHierarcLevel looks up the parent's node on the stack by
                // its code.
                CheckLevel(root, row, ref breaking, ref level);
                
                _hCodeFields.Add(row[level.FieldName].ToString());
            }
        }

        /// <summary>
        /// Insere um node na ordem determinada pelo bindingSource.
        /// </summary>
        /// <param name="nodeColection"></param>
        /// <param name="node"></param>
        private void InsertHierarcNode(TreeNodeCollection nodeColection, SOLRITRATreeNode node)
        {
            // Siblings from table rows 2 and 7 and a new node from row 5: after row 2 the index
            // becomes 1, row 7 stops the loop, and the node is inserted at 1, between them. An
            // empty collection inserts at 0.
            int insertIndex = 0;
            // Order comes from the row's index in its DataTable's Rows, not from its BindingSource
            // position.
            int nodeRowIndex = node.Row.Table.Rows.IndexOf(node.Row);
            int currentIndex = 0;

            foreach (SOLRITRATreeNode nodeCol in nodeColection)
            {
                currentIndex = nodeCol.Row.Table.Rows.IndexOf(nodeCol.Row);
                insertIndex = nodeCol.Index;
                if (nodeRowIndex < currentIndex)
                {
                    break;
                }
                insertIndex++;
            }
            nodeColection.Insert(insertIndex, node);
        }

		/// <summary>
		/// Indica se um determiando node, é o ultimo nó dor TreeView
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
        internal bool IsLastLevel(TreeNode node)
        {
            // Nodes that are not SOLRITRATreeNode count as last-level.
            if (node is SOLRITRATreeNode)
                return ((SOLRITRATreeNode)node).BreakLevel == LastBreakLevel;
            else
                return true;
        }

        /// <summary>
        /// Index of the deepest level, or 0 before the first Load.
        /// </summary>
        public int LastBreakLevel
        {
            get
            {
                if (levels != null)
                {
                    return levels.Length - 1;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Indica se um determianda coluna esta no ultimo nivel.
        /// </summary>
        /// <param name="colKeyLevel"></param>
        /// <returns></returns>
        private bool IsLastLevel(string colKeyLevel)
        {
            // Comparison ignores case under the current culture.
            return GetKeyColumn().Equals(colKeyLevel, StringComparison.CurrentCultureIgnoreCase);
        }

		/// <summary>
		/// Encontra o nivel para o estilo Struct.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="level"></param>
		private void FindStructLevel(string value, ref SOLRITRATreeLevel level)
		{
			// Pops stacked codes until one is a prefix of the value. With '+' and codes 1 then
			// 1.2, value 1.2.3 matches 1.2 through the prefix '1.2.', while value 2 pops both so
			// CheckLevel falls back to the previous level or root. With '*' no dot is needed, so
			// 10 nests under 1.
			while (level.ParentNodes.Count > 0)
			{
				level.Value = (string)level.ParentKeys.Peek();
				level.Node = (SOLRITRATreeNode)level.ParentNodes.Peek();

                string dataFilter;
                if (level.HasPoint)
                    dataFilter = level.Value + ".";
                else
                    dataFilter = level.Value;

                if (value.StartsWith(dataFilter))
					return;

				level.ParentKeys.Pop();
				level.ParentNodes.Pop();
			}
		}

        /// <summary>
        /// Encontra o nivel para o estilo Hierarquico.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="level"></param>
        private void FindHierarcLevel(string value, ref SOLRITRATreeLevel level)
        {
            // ToArray lists the newest entry first, so the latest node whose code equals the
            // parent code wins. Keys and nodes line up because CheckLevel pushes them together.
            object[] nodeArray = level.ParentNodes.ToArray();
            object[] keysArray = level.ParentKeys.ToArray();

            for (int i = 0; i < keysArray.Length; i++)
            {
                level.Value = (string)keysArray[i];
                level.Node = (SOLRITRATreeNode)nodeArray[i];

                if (value.CompareTo(level.Value) == 0)
                    return;
            }
        }

        /// <summary>
        /// Encontra o nivel para o estilo Struct especial, seta se o parse do mesmo.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="level"></param>
        private void FindCustomStructLevel(string value, ref SOLRITRATreeLevel level, DataRow row)
        {
            // Scans the newest entries first. A handler that sets Customized decides by IsParent;
            // otherwise the codes must be equal. With no match, Node and Value are cleared so
            // CheckLevel uses the previous level's node or root.
            bool finded = false;
            object[] nodeArray = level.ParentNodes.ToArray();
            object[] keysArray = level.ParentKeys.ToArray();
            
            for (int i = 0; i < keysArray.Length; i++)
            {
                level.Value = (string)keysArray[i];
                level.Node = (SOLRITRATreeNode)nodeArray[i];

                if (CustomFindStructLevel != null)
                {
                    CustomFindStructLevelEventArgs e = 
                        new CustomFindStructLevelEventArgs(value, level.Value, level.Index, level.FieldName, row, level.Node.Row);

                    CustomFindStructLevel(this, e);

                    if (e.Customized)
                    {
                        if (e.IsParent == true)
                        {
                            finded = true;
                            break;
                        }
                    }
                    else
                    {
                        if (value.CompareTo(level.Value) == 0)
                        {
                            finded = true;
                            break;
                        }
                    }

                }
                else
                {
                    if (value.CompareTo(level.Value) == 0)
                    {
                        finded = true;
                        break;
                    }
                }
            }

            if (!finded)
            {
                level.Node = null;
                level.Value = null;
            }
        }

		private void ResetLevels(int initLevel)
		{
			for (int i = initLevel; i < this.levels.Length ; i++)
			{
				this.levels[i].Node = null;
				// Setting Value to "" makes the next value at these depths count as a change,
				// unless that value is also empty.
				this.levels[i].Value = "";
				this.levels[i].ParentKeys.Clear();
				this.levels[i].ParentNodes.Clear();
			}
		}

        /// <summary>
        /// Formata um texto de um nó de acordo com a configuração NodeTextFormats.
        /// </summary>
        /// <param name="formatExpression"></param>
        /// <param name="row"></param>
        /// <returns></returns>
		private string FormatRow(string formatExpression, DataRow row)
		{
			// '{0} - {1};CODIGO;NOME' formats as string.Format("{0} - {1}", row["CODIGO"],
			// row["NOME"]).
			string[] data = formatExpression.Split(';');
			string format = data[0];

			Object[] param = new Object[data.Length - 1];

			for(int i = 1 ; i < data.Length ; i++)
				param[i - 1] = row[data[i]];

            return string.Format(format, param);
		}

		private void OnCustomizingNode(TreeNode node, DataRow row)
		{
			// BreakLevel indexes NodeTextFormats; levels without an entry keep the raw column
			// value.
			int index = ((SOLRITRATreeNode)node).BreakLevel;

			if (this.NodeTextFormats != null && this.NodeTextFormats.Length > 0)
			{
				if (index <= this.NodeTextFormats.Length-1)
					node.Text = this.FormatRow(this.NodeTextFormats[index], row);
			}

			if (CustomizingNode != null)
			{
				CustomizingNode(this, new CustomizingNodeEventArgs(node, row));
			}
		}

		/// <summary>
		/// Depth-first search for the last-level node built from this DataRow. The nodes a row
		/// creates at every level share that row, so a match above the last level keeps searching
		/// below it. Returns null when none is found.
		/// </summary>
		private SOLRITRATreeNode GetNode(DataRow row, TreeNodeCollection nodes)
		{
			SOLRITRATreeNode find = null;
			foreach (SOLRITRATreeNode node in nodes)
			{
                if (node.Row == row)
				{
                    if (IsLastLevel(node))
                    {
                        find = node;
                        break;
                    }
                    else
                        find = GetNode(row, node.Nodes);
				}
				else
					find = GetNode(row, node.Nodes);

				if (find != null)
					break;
			}
			return find;
		}

        /// <summary>
        /// Encontra o node de acordo com um DataRow.
        /// </summary>
        /// <returns></returns>
        internal SOLRITRATreeNode GetNode(DataRow row)
        {
            return GetNode(row, Nodes);
        }

		/// <summary>
		/// Descends level by level through nodes whose level column equals the row's, ignoring
		/// case, and returns the deepest match. rLevel gets that level's index, or one past it for
		/// non-Struct levels.
		/// </summary>
		private SOLRITRATreeNode GetParentNode(DataRow row, ref int rLevel)
		{
			TreeNodeCollection nodes = Nodes;
			SOLRITRATreeNode parentNode = null;

			foreach(SOLRITRATreeLevel level in levels)
			{
				foreach (SOLRITRATreeNode node in nodes)
				{
					if (string.Compare(node.Row[level.FieldName].ToString(), row[level.FieldName].ToString(), true) == 0)
					{
						nodes = node.Nodes;
						parentNode = node;
						if (level.Struct)
							rLevel = level.Index;
						else
							rLevel = level.Index + 1;
						break;
					}
				}
			}

			return parentNode;
		}

		/// <summary>
		/// A partir de um DataRow, encontra a posição do linha correspondente
		/// no DataSet vinculado.
		/// </summary>
		/// <param name="node"></param>
		/// <returns></returns>
		private int GetPosition(TreeNode node)
		{
            // Returns the row's position in the source, such as 2 for the third row, or 0 when the
            // row is not found.
            DataRow row = ((SOLRITRATreeNode)node).Row;
			int index = -1;
			foreach (DataRowView rowView in _bindingSource)
			{
				index++;
				if (rowView.Row == row)
					return index;
			}
			return 0;
		}

        /// <summary>
        /// Retorna todas as linhas marcadas.
        /// </summary>
        /// <param name="checkedRows"></param>
        /// <param name="nodes"></param>
        private void GetCheckedRows(List<DataRow> checkedRows, TreeNodeCollection nodes)
        {
            // Only checked last-level nodes are collected, but the children of every node are
            // searched, checked or not.
            foreach (SOLRITRATreeNode node in nodes)
            {
                if (node.Checked)
                {
                    if (IsLastLevel(node))
                        checkedRows.Add(node.Row);
                }

                GetCheckedRows(checkedRows, node.Nodes);
            }
        }

        private bool HasCheckedRows(TreeNodeCollection nodes)
        {
            foreach (SOLRITRATreeNode node in nodes)
            {
                if (node.Checked && IsLastLevel(node))
                    return true;

                if (HasCheckedRows(node.Nodes))
                    return true;
            }

            return false;
        }

		#endregion
        
		#region Public Methods

        /// <summary>
        /// Insere um nó em todos os levels do treeview.
        /// </summary>
        /// <param name="row">DataRow, deve pertencer a tabela primária do treeview.</param>
        public void AddNode(DataRow row)
        {
            // Rebuilds the whole tree so the row lands in its sorted group, then selects its
            // last-level node.
            this.Nodes.Clear();
            this.Load();
            this.SelectedNode = GetNode(row);
        }

        /// <summary>
        /// Atualiza a infomação de um nó do treeview.
        /// </summary>
        /// <param name="row"></param>
        public void RefreshNode(DataRow row)
        {
            // The row must have a last-level node, since GetNode returns null otherwise.
            SOLRITRATreeNode node = GetNode(row);
            this.OnCustomizingNode(node, node.Row);
        }

        /// <summary>
        /// Apaga o nó atual do treeview.
        /// </summary>
        /// <param name="row"></param>
        public void DeleteNode(DataRow row)
        {
            SOLRITRATreeNode node = GetNode(row);

            // Verifica se é strutura
            if (this.levels[node.BreakLevel].Struct)
            {
                // The children of a code-prefix node are copied to a list first, because the
                // collection changes during the move. They are then reattached to the node's
                // parent, or to the top level, so they survive the removal.
                foreach (SOLRITRATreeNode filho in new List<TreeNode>(System.Linq.Enumerable.Cast<TreeNode>(node.Nodes)))
                {
                    filho.Parent.Nodes.Remove(filho);
                    (node.Parent != null ? node.Parent.Nodes : this.Nodes).Add(filho);
                }
            }

            node.Remove();
        }

        /// <summary>
        /// Retorna todos os DataRow que estão no estado Checked.
        /// </summary>
        /// <returns></returns>
        public DataRow[] GetCheckedRows()
        {
            List<DataRow> checkedRows = new List<DataRow>();
            GetCheckedRows(checkedRows, Nodes);
            return checkedRows.ToArray();
        }

        /// <summary>
        /// Retorna o DataRow corrente do TreeView.
        /// </summary>
        /// <returns></returns>
        public DataRow GetSelectedRow()
        {
            // Returns null when nothing is selected.
            if (SelectedNode == null)
                return null;

            return ((SOLRITRATreeNode)SelectedNode).Row;
        }

        /// <summary>
        /// Indica se existe alguma linha em checked status.
        /// </summary>
        /// <returns></returns>
        public bool HasCheckedRows()
        {
            return HasCheckedRows(Nodes);
        }

		#endregion

        #region Evt Custom

        /// <summary>
        /// Implementação de SDK para tratar duplo click.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Runs only when ExpandOnDoubleClick is off. It records whether this press completes a
            // double-click on the same node so the expand or collapse it causes can be cancelled.
            if (!this.ExpandOnDoubleClick)
            {
                // After a zero reset, this difference is huge, so no double-click is seen.
                long CurrentTicks = DateTime.Now.Ticks - m_FirstMouseDownTime;

                if (CurrentTicks > doubleClickTime)
                    clickedNode = null;

                // With a 500 ms window, a second press 300 ms later on the same node sets the
                // flag. At 600 ms the node is forgotten first, so the flag stays false.
                doubleClicked = ((CurrentTicks <= doubleClickTime) && (clickedNode != null) && (clickedNode == this.GetNodeAt(e.X, e.Y)));

                m_FirstMouseDownTime = DateTime.Now.Ticks;

                // Only the first press of a pair records the node.
                if (clickedNode == null)
                    clickedNode = this.GetNodeAt(e.X, e.Y);
            }

            base.OnMouseDown(e);
        }

        /// <summary>
        /// Implementação de SDK para tratar duplo click.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDoubleClick(EventArgs e)
        {
            if (!this.ExpandOnDoubleClick)
            {
                // Cleared once the double-click has happened, so later expand or collapse requests
                // go through.
                this.doubleClicked = false;
            }
            
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// Implementação de SDK para tratar duplo click.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            if (!this.ExpandOnDoubleClick)
            {
                // An allowed expand zeroes the last press time, so that press cannot pair with the
                // next click.
                if (doubleClicked && e.Action == TreeViewAction.Expand)
                    e.Cancel = true;
                else
                    m_FirstMouseDownTime = 0;
            }
            
            base.OnBeforeExpand(e);
        }
        
        /// <summary>
        /// Implementação de SDK para tratar duplo click.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
        {
            if (!this.ExpandOnDoubleClick)
            {
                // Same rule as OnBeforeExpand, applied to collapse.
                if (doubleClicked && e.Action == TreeViewAction.Collapse)
                    e.Cancel = true;
                else
                    m_FirstMouseDownTime = 0;
            }

            base.OnBeforeCollapse(e);
        }

        /// <summary>
        /// Implementação de SDK para tratar seleção multipla via checkbox.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Tracks the Ctrl modifier from every key down and key up.
            ctrlIsBeenPressed = e.Control;
            
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Implementação de SDK para tratar seleção multipla via checkbox.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            ctrlIsBeenPressed = e.Control;
            
            base.OnKeyUp(e);
        }

        /// <summary>
        /// Implementação de SDK para tratar seleção multipla via checkbox.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnAfterCheck(TreeViewEventArgs e)
        {
            // Without Ctrl, a group node cannot be checked: it is unchecked again, which raises
            // AfterCheck once more with Checked false.
            if (!this.IsLastLevel(e.Node) && e.Node.Checked == true)
            {
                if (!this.ctrlIsBeenPressed)
                {
                    MessageBox.Show(Properties.Resources.SLibAlertNodoNaoEditavel, Properties.Resources.SLibAlertInfo, 
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                    
                    e.Node.Checked = false;
                }
            }

            // With Ctrl, each direct child takes this node's state. Each assignment raises
            // AfterCheck on the child, so the state spreads down the subtree.
            if (this.ctrlIsBeenPressed)
            {
                TreeNode node;
                
                foreach (var item in e.Node.Nodes)
                {
                    node = (TreeNode)item;
                    node.Checked = e.Node.Checked;
                }

                if (e.Node.Parent != null)
                {
                    // If all siblings share one state, the parent takes it too; for three checked
                    // siblings the parent becomes checked. Mixed states leave the parent
                    // unchanged.
                    bool selecionandoTudo = false;
                    bool primeiro = true;
                    bool valorComparacao = false;

                    foreach (var item in e.Node.Parent.Nodes)
                    {
                        node = (TreeNode)item;

                        if (primeiro)
                        {
                            valorComparacao = node.Checked;
                            selecionandoTudo = false;
                            primeiro = false;
                        }
                        else
                        {
                            if (node.Checked != valorComparacao)
                            {
                                selecionandoTudo = true;
                                break;
                            }
                        }
                    }

                    if (selecionandoTudo == false)
                    {
                        if (e.Node.Parent.Checked != valorComparacao)
                        {
                            e.Node.Parent.Checked = valorComparacao;
                        }
                    }
                }
            }

            base.OnAfterCheck(e);
        }
        #endregion
    };

	#region Support Classes

    public delegate void CustomizingNodeEventHandler(object sender, CustomizingNodeEventArgs e);

    /// <summary>
    /// Passed to CustomizingNode handlers, which may change the node's text or BreakLevel.
    /// </summary>
    public class CustomizingNodeEventArgs : EventArgs
    {
        TreeNode _node;
        DataRow _row;

        public TreeNode Node
        {
            get { return _node; }
            set { _node = value; }
        }

        public DataRow Row
        {
            get { return _row; }
            set { _row = value; }
        }

        /// <summary>
        /// Atualiza o BreakLevel no node, não esqueça de alterar o Imageindex.
        /// </summary>
        public int BreakLevel
        {
            // Throws when Node is not an SOLRITRATreeNode.
            get { return ((SOLRITRATreeNode)Node).BreakLevel; }
            set { ((SOLRITRATreeNode)Node).BreakLevel = value; }
        }

        public CustomizingNodeEventArgs( TreeNode node, DataRow row)
        { 
            this.Node = node;
            this.Row = row;
        }
    }

    public delegate void InitializeTreeViewEventHandler(object sender, InitializeTreeViewEventArgs e);
    public class InitializeTreeViewEventArgs : EventArgs
    {
        public SOLRITRATreeView TreeView;

        public InitializeTreeViewEventArgs(SOLRITRATreeView tree)
        {
            TreeView = tree;
        }
    }

    /// <summary>
    /// Parsing and running state of one NodeKeyColumns entry. The flags come from its prefix, Node
    /// and Value hold the latest node and value at this depth, and the two stacks pair values with
    /// the nodes that later rows may nest under.
    /// </summary>
    class SOLRITRATreeLevel
    {
        public int Index;
        public string FieldName;
        public SOLRITRATreeNode Node;
        public string Value;
        public bool Struct;
        public bool HasPoint;
        public bool Hierarc;
        public bool CustomStruct;
        public System.Collections.Stack ParentKeys;
        public System.Collections.Stack ParentNodes;
        public string HParentFieldName;
    }

	public class SOLRITRATreeNode: TreeNode
	{
		private DataRow _row;
        public DataRow Row
        {
            get { return _row; }
            set { _row = value; }
        }

        private int _breakLevel = 0;
        /// <summary>
        /// Nivel de quebra do nó. Por exemplo se a quebra é (ESTADO+CIDADE+NOME) então as cidade são
        /// nodos com breaklevel 1 e os nomes são nodos com breaklevel 2.
        /// </summary>
        public int BreakLevel
        {
            get { return _breakLevel; }
            set { _breakLevel = value; }
        }
		
		/// <summary>
		/// Text starts as the raw column value; OnCustomizingNode may replace it with a formatted
		/// one.
		/// </summary>
		public SOLRITRATreeNode(string value, DataRow row,int imageIndex, int selectedImageIndex)
		{
			this.Text = value;
            this.Row = row;
			this.ImageIndex = imageIndex;
			this.SelectedImageIndex = selectedImageIndex;
		}
	}

    #endregion
}
