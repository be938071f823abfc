
/*
 * Generic declaration exposing its type parameters and the template it refers to.
 */
namespace com.elrevia.sapient.apt
{
public interface AptTemplate : AptDeclaration, AptObject
{

  AptTemplateParameter[] getTemplateParameters();

  AptTemplate getReferencedTemplate();
}
}
