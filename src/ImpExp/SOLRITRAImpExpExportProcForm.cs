namespace CyroTro.WinForms.ImpExp
{
   /// <summary>
   /// O assistente das ações de exportação (SOLRITRAImpExpExportAction): o job exporta os registros
   /// selecionados, e o resultado (SOLRITRAImpExpExportJobResultViewer) lista os objetos e salva o
   /// arquivo.
   /// </summary>
   public class SOLRITRAImpExpExportProcForm : SOLRITRAFormParamsProc
   {
      public SOLRITRAImpExpExportProcForm()
      {
         Name = "SOLRITRAImpExpExportProcForm";
         lblStep0Msg1.Text = "Bem-vindo ao Assistente de Exportação de Objetos";
         lblStepNMsg1.Text = "Concluindo o Assistente de Exportação de Objetos";
         pnlTop1.StepMsg1 = "Exportação dos objetos selecionados";
         pnlTop1.StepMsg2 = "Os registros selecionados serão exportados. Ao fim da execução, clique em 'Salvar Arquivo' na aba 'Objetos exportados' do resultado para gravar o arquivo.";
      }
   }
}
