/*
 * An export step with a name, run over one order and a list of file names; Program runs two in
 * turn.
 */
using System.Collections.Generic;
using Classes;

namespace Integration.Fornecedores.ExportITask
{
    public interface iTaskExport
    {
        string nome { get; }

        void Run(PedidoExportacao umPedido, List<string> Files);
    }
}
