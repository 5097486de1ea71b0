using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

/*
 * BeginInit e EndInit são utilizados pelo Control ISupportInitialize
 * na inicialização dos controles que dão suporte ao DesignMode para 
 * otimização de desempenho no momento da execução.
 * É responsabilidade do Control ISupportInitialize tomar
 * determinadas providências quando esses métodos chamados.
 */

namespace CyroTro.WinForms
{
    /// <summary>
    /// Tab control that survives ISupportInitialize: pages added before EndInit are kept and
    /// re-registered as tab pages.
    /// </summary>
    public class SOLRITRATabControl : TabControl, ISupportInitialize
    {
        #region ISupportInitialize Members

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            // O BeginInit inicializa a TabControl temporariamente 
            // e com a inncialização da coleção EndInit ela é criada
            // novamente removendo os TabPages inclusos.
            // Uma alternativa foi salvar temporariamente os TabPages
            // e depois do EndInit inseri-los na TabControl novamente.
            TabPage[] pages = new TabPage[Controls.Count];

            // Pages are copied out before Clear, since Clear empties the collection and the array
            // is the only remaining reference to them.
            Controls.CopyTo(pages, 0);
            Controls.Clear();

            // AddRange re-adds them in their original order, so tab order and indexes match what
            // was present before EndInit.
            TabPages.AddRange(pages);
        }

        #endregion
    }
}
