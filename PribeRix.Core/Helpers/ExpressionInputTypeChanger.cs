using System;
using System.Linq.Expressions;

namespace PribeRix.Core.Helpers
{
    /// <summary>
    /// Rewrites a lambda written on one type (such as a common interface) so that it takes another
    /// type that has the same members (such as the stored DTO).
    /// </summary>
    public static class ExpressionInputTypeChanger
    {
        public static Expression<Func<TOut, TResult>> ChangeInputType<TIn, TOut, TResult>(Expression<Func<TIn, TResult>> expression)
        {
            var parameter = Expression.Parameter(typeof(TOut), expression.Parameters[0].Name);
            var body = new ParameterReplacer(expression.Parameters[0], parameter).Visit(expression.Body);
            return Expression.Lambda<Func<TOut, TResult>>(body, parameter);
        }

        private class ParameterReplacer : ExpressionVisitor
        {
            private readonly ParameterExpression _from;
            private readonly ParameterExpression _to;

            public ParameterReplacer(ParameterExpression from, ParameterExpression to)
            {
                _from = from;
                _to = to;
            }

            protected override Expression VisitParameter(ParameterExpression node) => node == _from ? _to : base.VisitParameter(node);

            protected override Expression VisitMember(MemberExpression node)
            {
                // A member of the old input type is read from the same-named member of the new one.
                if (node.Expression == _from && _to.Type.GetProperty(node.Member.Name) is System.Reflection.PropertyInfo property)
                    return Expression.Property(_to, property);
                return base.VisitMember(node);
            }
        }
    }
}
