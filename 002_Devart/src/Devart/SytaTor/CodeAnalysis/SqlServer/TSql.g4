/*
 * The T-SQL that code analysis parses: the statements and expressions that its rules look at
 * (SELECT lists, search conditions with LIKE, data types of tables and variables), batches
 * separated by GO. Keywords are case-insensitive; text outside this subset is a syntax error.
 */
grammar TSql;

script
    : (statement | GO | ';')* EOF
    ;

statement
    : selectStatement
    | createTableStatement
    | declareStatement
    ;

selectStatement
    : SELECT selectListElement (',' selectListElement)* (FROM tableSource (',' tableSource)*)? (WHERE searchCondition)?
    ;

selectListElement
    : (fullName '.')? star='*'
    | expression (AS? identifier)?
    ;

tableSource
    : fullName (AS? identifier)?
    ;

searchCondition
    : NOT searchCondition
    | searchCondition AND searchCondition
    | searchCondition OR searchCondition
    | predicate
    ;

predicate
    : expression comparisonOperator expression
    | expression NOT? LIKE expression
    | expression IS NOT? NULL
    | '(' searchCondition ')'
    ;

comparisonOperator
    : '=' | '<>' | '!=' | '<' | '>' | '<=' | '>='
    ;

expression
    : '-' expression
    | expression ('*' | '/' | '%') expression
    | expression ('+' | '-') expression
    | functionCall
    | fullName
    | LOCAL_ID
    | constant
    | '(' expression ')'
    ;

functionCall
    : identifier '(' ('*' | expression (',' expression)*)? ')'
    ;

constant
    : STRING
    | NUMBER
    | NULL
    ;

createTableStatement
    : CREATE TABLE fullName '(' columnDefinition (',' columnDefinition)* ')'
    ;

columnDefinition
    : identifier dataType (NOT? NULL)?
    ;

declareStatement
    : DECLARE variableDeclaration (',' variableDeclaration)*
    ;

variableDeclaration
    : LOCAL_ID AS? dataType
    ;

dataType
    : identifier ('(' (NUMBER | identifier) (',' NUMBER)? ')')?
    ;

fullName
    : identifier ('.' identifier)*
    ;

identifier
    : ID
    | SQUARE_BRACKET_ID
    ;

AND     : A N D ;
AS      : A S ;
CREATE  : C R E A T E ;
DECLARE : D E C L A R E ;
FROM    : F R O M ;
GO      : G O ;
IS      : I S ;
LIKE    : L I K E ;
NOT     : N O T ;
NULL    : N U L L ;
OR      : O R ;
SELECT  : S E L E C T ;
TABLE   : T A B L E ;
WHERE   : W H E R E ;

STRING            : N? '\'' (~'\'' | '\'\'')* '\'' ;
NUMBER            : [0-9]+ ('.' [0-9]+)? ;
LOCAL_ID          : '@' [a-zA-Z_0-9@#$]+ ;
ID                : [a-zA-Z_#] [a-zA-Z_0-9@$#]* ;
SQUARE_BRACKET_ID : '[' ~']'+ ']' ;

LINE_COMMENT : '--' ~[\r\n]* -> channel(HIDDEN) ;
COMMENT      : '/*' .*? '*/' -> channel(HIDDEN) ;
WHITE_SPACE  : [ \t\r\n]+ -> channel(HIDDEN) ;

fragment A : [aA] ;
fragment B : [bB] ;
fragment C : [cC] ;
fragment D : [dD] ;
fragment E : [eE] ;
fragment F : [fF] ;
fragment G : [gG] ;
fragment H : [hH] ;
fragment I : [iI] ;
fragment K : [kK] ;
fragment L : [lL] ;
fragment M : [mM] ;
fragment N : [nN] ;
fragment O : [oO] ;
fragment R : [rR] ;
fragment S : [sS] ;
fragment T : [tT] ;
fragment U : [uU] ;
fragment W : [wW] ;
