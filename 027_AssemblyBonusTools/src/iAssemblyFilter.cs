/*
 * Decides whether an object is kept by asking the assembly's iAssembly factory default row if it
 * is excluded; with no factory, every object is valid.
 */
using Inventor;

namespace AssemblyBonusTools
{
internal class iAssemblyFilter {
 
   private iAssemblyTableRow iAsmRow;
  
 
    public iAssemblyFilter(ref AssemblyComponentDefinition oCompDef)
	{

		iAssemblyFactory oiAsmFact = oCompDef.iAssemblyFactory;
		iAsmRow = null;
        if (oiAsmFact != null) iAsmRow = oiAsmFact.DefaultRow;
	}

	// filter call back function
	public bool IsValid(ref object obj){

		bool isValid = true;

		if (iAsmRow == null){
			isValid = true;
		}	else {
			// Check their exclude
			isValid = !(iAsmRow.IsExcluded(obj));
		}

		 return isValid;
	}

}
}
